using System;

/// <summary>
/// What an input dialog shows and what its buttons do; OK hands on the text typed.
/// </summary>
public class DialogInputDataModel
{
    public readonly string title;
    public readonly string okText;
    public readonly Action<string> onOk;
    public readonly string cancelText;
    public readonly Action onCancel;

    public DialogInputDataModel(string title, string okText, Action<string> onOk, string cancelText, Action onCancel)
    {
        this.title = title;
        this.okText = okText;
        this.onOk = onOk;
        this.cancelText = cancelText;
        this.onCancel = onCancel;
    }
}
