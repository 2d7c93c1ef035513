/*
 * Shared string constants: layer and tag names, audio clip names and a store link.
 */
using UnityEngine;

public class ConstanceAndTags  {
	public static string INPUT_LAYER="InputLayer";
	public static string BOX_LAYER="BoxLayer";
	public static string CELL_LAYER="CellLayer";

    public static string TAG_BOX = "box";

	/// <summary>
	/// Audio names must equal the clip asset names exactly, because AudioManager finds clips by
	/// name.
	/// </summary>
	public static string AUDIO_CLICK="click";
	public static string AUDIO_GAME_OVER="gameOver";
	public static string AUDIO_NO_MORE_MOVES="noMoreMoves";
	public static string AUDIO_OBJECT_PLACE="objectPlaceOnGrid";
	public static string AUDIO_PAUSE="pause";
	public static string AUDIO_LINE_CLEARE="lineCleare";
	public static string AUDIO_MULTIPLE_ROW_CLEAR="rowClearMultiple";
    public static string AndroidRateUsUrl = "market://details?id=com.blockpuzzle.magichexagon";
}
