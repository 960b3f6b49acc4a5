// Stand-in for two types of an outside touch-gesture library that src/DigitalRubyShared names; nothing calls their members.
namespace DigitalRubyShared
{
    public class GestureRecognizer
    {
    }

    public class GestureTouch
    {
    }
}
