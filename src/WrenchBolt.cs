/// <summary>
/// A bolt is a screw removed with the wrench; the scene sets the item and the removal event.
/// </summary>
public class WrenchBolt : ScrewdriverScrew
{
}
