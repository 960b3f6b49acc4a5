/// <summary>
/// A UIWindow that adds nothing to its base Show and Hide.
/// </summary>
public class LeaderBoard : UIWindow
{
}
