/*
 * Exposes a static RequestReview call whose body is empty, so calling it does nothing.
 */
namespace Game
{
public static class NativeReviewRequest
{
	public static void RequestReview()
	{
	}
}
}
