/*
 * Lists seven platform values, mixing operating systems with MaryTTS and ending with Unsupported.
 */
namespace Crosstales.RTVoice.Demo.Util
{
    public enum Platform
    {
        OSX,
        Windows,
        IOS,
        Android,
        WSA,
        MaryTTS,
        Unsupported
    }
}
