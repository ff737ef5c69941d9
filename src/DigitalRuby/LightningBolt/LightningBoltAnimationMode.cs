/*
 * Names the lightning bolt animation modes, numbered zero through three.
 */
namespace DigitalRuby.LightningBolt
{
    public enum LightningBoltAnimationMode
    {
        None = 0,
        Random = 1,
        Loop = 2,
        PingPong = 3,
    }
}
