/// <summary>
/// Action context values: the default is 0 and minimal is 1.
/// </summary>
public enum UIUserNotificationActionContext
{
    UIUserNotificationActionContextDefault = 0,
    UIUserNotificationActionContextMinimal = 1,
}
