// Stand-in for the Play Games plugin's multiplayer types (not rebuilt): empty classes, which the
// delegates in src/GooglePlayGames name.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch
	{
	}

	public class Invitation
	{
	}
}
