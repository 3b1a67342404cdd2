using System;

/// <summary>
/// What a message box shows and what its buttons do. The one-button form leaves the button text to
/// the popup.
/// </summary>
public class MessageBoxDataModel
{
    public readonly string message;
    public readonly string text1;
    public readonly Action action1;
    public readonly string text2;
    public readonly Action action2;

    public MessageBoxDataModel(string message, Action action) : this(message, null, action, null, null)
    {
    }

    public MessageBoxDataModel(string message, string text1, Action action1, string text2, Action action2)
    {
        this.message = message;
        this.text1 = text1;
        this.action1 = action1;
        this.text2 = text2;
        this.action2 = action2;
    }
}
