/// <summary>
/// Convenience class providing access to Google Play Games identifiers.
///
/// <para>It makes access to Google Play Games resources more convenient by providing
/// all GPGS identifiers defined in the game resource file as
/// <c>public const string</c> fields within the class.</para>
/// </summary>
public static class GPGSIds
{
   /// <summary>
   /// Constant string for leaderboard speed_count.
   /// </summary>
   public const string leaderboard_speed_count = "LEADERBOARD_ID_SPEED_COUNT";
   /// <summary>
   /// Constant string for leaderboard challenge.
   /// </summary>
   public const string leaderboard_challenge = "LEADERBOARD_ID_CHALLENGE";
   /// <summary>
   /// Constant string for leaderboard rotation.
   /// </summary>
   public const string leaderboard_rotation = "LEADERBOARD_ID_ROTATION";
   /// <summary>
   /// Constant string for leaderboard find_fruits.
   /// </summary>
   public const string leaderboard_find_fruits = "LEADERBOARD_ID_FIND_FRUITS";
   /// <summary>
   /// Constant string for leaderboard sum.
   /// </summary>
   public const string leaderboard_sum = "LEADERBOARD_ID_SUM";
   /// <summary>
   /// Constant string for leaderboard fit_blocks.
   /// </summary>
   public const string leaderboard_fit_blocks = "LEADERBOARD_ID_FIT_BLOCKS";
   /// <summary>
   /// Constant string for leaderboard count_blocks.
   /// </summary>
   public const string leaderboard_count_blocks = "LEADERBOARD_ID_COUNT_BLOCKS";
   /// <summary>
   /// Constant string for leaderboard low_number.
   /// </summary>
   public const string leaderboard_low_number = "LEADERBOARD_ID_LOW_NUMBER";
   /// <summary>
   /// Constant string for leaderboard arrange_numbers.
   /// </summary>
   public const string leaderboard_arrange_numbers = "LEADERBOARD_ID_ARRANGE_NUMBERS";
   /// <summary>
   /// Constant string for leaderboard brain_score.
   /// </summary>
   public const string leaderboard_brain_score = "LEADERBOARD_ID_BRAIN_SCORE";
   /// <summary>
   /// Constant string for leaderboard same_tiles.
   /// </summary>
   public const string leaderboard_same_tiles = "LEADERBOARD_ID_SAME_TILES";
   /// <summary>
   /// Constant string for leaderboard drop_order.
   /// </summary>
   public const string leaderboard_drop_order = "LEADERBOARD_ID_DROP_ORDER";
   /// <summary>
   /// Constant string for leaderboard make_ten.
   /// </summary>
   public const string leaderboard_make_ten = "LEADERBOARD_ID_MAKE_TEN";
   /// <summary>
   /// Constant string for leaderboard arithmetic.
   /// </summary>
   public const string leaderboard_arithmetic = "LEADERBOARD_ID_ARITHMETIC";

}
