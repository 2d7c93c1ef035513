/*
 * Groups compile-time string constants in one static class: five achievement IDs, one leaderboard
 * ID and a package name, so code can refer to them by name.
 */
namespace GooglePlayGamesConstant
{
	public static class GooglePlayGamesConstant
	{
		public const string achievement_third_achievement = "YOUR_THIRD_ACHIEVEMENT_ID";
		public const string achievement_first_achivement = "YOUR_FIRST_ACHIEVEMENT_ID";
		public const string achievement_second_achievement = "YOUR_SECOND_ACHIEVEMENT_ID";
		public const string achievement_fourth_achievement = "YOUR_FOURTH_ACHIEVEMENT_ID";
		public const string package_name = "YOUR_PACKAGE_NAME";
		public const string achievement_fifth_achievement = "YOUR_FIFTH_ACHIEVEMENT_ID";
		public const string leaderboard_block_puzzle_magic_hexagon = "YOUR_LEADERBOARD_ID";
	}
}
