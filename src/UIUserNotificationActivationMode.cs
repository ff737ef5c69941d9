/// <summary>
/// Activation mode values: foreground is 0 and background is 1.
/// </summary>
public enum UIUserNotificationActivationMode
{
    UIUserNotificationActivationModeForeground = 0,
    UIUserNotificationActivationModeBackground = 1,
}
