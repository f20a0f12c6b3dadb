/*
 * Identifies audio source channels, background music or effects, using distinct single-bit values.
 */
namespace QuaraVan
{
    public enum eAudioType
    {
        AudioSourceBGM = 0x1,
        AudioSourceEffict = 0x2
    }
}
