// Stand-in for the Google Play Games plug-in: the scripts only import its namespace (their sign-in,
// achievements and leaderboards go through UnityEngine.Social), so the namespace is all it needs.
namespace GooglePlayGames {
}
