/// <summary>
/// Action behavior values: the default is 0 and text input is 1.
/// </summary>
public enum UIUserNotificationActionBehavior
{
    UIUserNotificationActionBehaviorDefault = 0,
    UIUserNotificationActionBehaviorTextInput = 1,
}
