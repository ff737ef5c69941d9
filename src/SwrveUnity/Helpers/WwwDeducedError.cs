/*
 * A web result classed as no error, a network error, or an application error in the header or the
 * body.
 */
namespace SwrveUnity.Helpers
{
    public enum WwwDeducedError
    {
        NoError,
        NetworkError,
        ApplicationErrorHeader,
        ApplicationErrorBody
    }
}
