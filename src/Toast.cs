/*
 * Immutable notification data fixed in the constructor; the static Success and Error factories
 * pick the level and a preset header, so callers pass only the message.
 */
using Blazored.Toast.Services;

public class Toast
{
    public ToastLevel Level { get; }
    public string Header { get; }
    public string Message { get; }

    public Toast(
        ToastLevel level,
        string header,
        string message)
    {
        Level = level;
        Header = header;
        Message = message;
    }

    public static Toast Success(string message)
    {
        return new Toast(ToastLevel.Success, "Successful!", message);
    }

    public static Toast Error(string message)
    {
        return new Toast(ToastLevel.Error, "Error :(", message);
    }
}
