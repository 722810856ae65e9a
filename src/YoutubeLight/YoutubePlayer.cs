/*
 * Three stream classifications; AdaptiveType defaults to None, while the other two default to
 * Mobile and Aac, not Unknown.
 */
namespace YoutubeLight
{

    public enum VideoType
    {
        Mobile,
        Flash,
        Mp4,
        WebM,
        Unknown
    }

    public enum AudioType
    {
        Aac,
        Mp3,
        Vorbis,
        Unknown
    }

    public enum AdaptiveType
    {
        None,
        Audio,
        Video
    }
}
