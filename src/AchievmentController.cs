/// <summary>
/// The achievements screen is in development: it shows the in-development notice and returns to
/// the map.
/// </summary>
public class AchievmentController : NotImplementedController {
}
