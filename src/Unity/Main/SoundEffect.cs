// Sound effect indexes: UnityAudioLayer loads "SoundFX/<name>" for each and PlayCue/PlayCuePos take
// the index. SFX_nn are slots no script plays.
public enum SoundEffect
{
	UI_SELECT = 0, UI_BUTTON = 1, CROSS_BLAST = 2, SFX_03 = 3, SFX_04 = 4, SFX_05 = 5,
	UI_TOGGLE = 6, SWIPE = 7, SWIPE_END = 8, MATCH = 9, BLOCK_DESTROY = 10, SFX_11 = 11,
	SFX_12 = 12, SFX_13 = 13, GAMEOVER = 14, NEW_SPAWN = 15, REWARD_BOMB = 16, BOMB_RUMBLE = 17,
	REWARD_CROSS = 18, SFX_19 = 19, COLOR_SELECT = 20, SFX_21 = 21, SFX_22 = 22, SPAWN = 23,
	SFX_24 = 24, SFX_25 = 25, SFX_26 = 26, SFX_27 = 27, SFX_28 = 28, BOMB_BLAST = 29,
	SFX_30 = 30, SFX_31 = 31, SFX_32 = 32,
	/// <summary>
	/// END is 33, one past SFX_32; as the last member it equals the number of sound effect indexes.
	/// </summary>
	END
}

// Achievement cues
public static class ACCues
{
	public const int COLOR_SELECT = (int)SoundEffect.COLOR_SELECT;
}
