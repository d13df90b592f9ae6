/*
 * Plays pooled sound effects and one looping music track through Unity audio components. InitAudio
 * must run first: it loads each SoundEffect clip from Resources "SoundFX/" by lowercased enum
 * name, sets per-effect volume and pitch, creates MAX_SOURCES pooled sources and the music source.
 * PlayCue and PlayCuePos pick a variant and a random pitch, then call PlaySound, which uses the
 * cached free slot a_open. UpdateAudio ticks cooldowns by RG.FRAMETIME_ACTUAL per call and rescans
 * for a free slot.
 */
using UnityEngine;
using System;
using RG = Ralvelia.RGame;

public class UnityAudioLayer : MonoBehaviour {
	// --- --- --- SOUND EFFECTS --- --- --- //

	private const int MAX_SOURCES = 32;
	// Menu sound cues (PlayCue takes the effect's index)
	public static class SfxType {
		public const int SELECT = (int)SoundEffect.UI_SELECT;
		public const int BUTTON = (int)SoundEffect.UI_BUTTON;
		public const int TOGGLE = (int)SoundEffect.UI_TOGGLE;
	}
	public bool debug_sounds = false;
	public Vector3 camera_pos;

	/// <summary>
	/// Index of a pooled source that was idle at the last scan, or -1 when every source was
	/// playing.
	/// </summary>
	private int a_open = 0;
	//	#=== Sound Effect cues
	AudioClip[]     sound_effects        = new AudioClip[(int)SoundEffect.END];
	/// <summary>
	/// Per-effect tables indexed by SoundEffect value; variants is how many consecutive entries,
	/// starting at this one, a cue may choose from.
	/// </summary>
	string[]        sound_effect_names   = new string[(int)SoundEffect.END];
	float[]         sound_effects_volume = new float[(int)SoundEffect.END];
	bool[]          sound_effects_pitch  = new bool[(int)SoundEffect.END];
	float[]         sound_effects_pitchup  = new float[(int)SoundEffect.END];
	float[]         sound_effects_pitchdn  = new float[(int)SoundEffect.END];
	float[]         sound_effects_cooldown = new float[(int)SoundEffect.END];
	int[]           sound_effects_variants = new int[(int)SoundEffect.END];
	/// <summary>
	/// Each pooled source sits on its own GameObject so its position can be set per play.
	/// </summary>
	AudioSource[]   a_source  = new AudioSource[MAX_SOURCES];
	GameObject[]    a_object  = new GameObject[MAX_SOURCES];
	public float    volume_fx = 1f;

	public static float SOUND_VOLUME_MODIFIER = 0.75f;
	public static float MUSIC_VOLUME_MODIFIER = 0.75f;

	/// <summary>
	/// Overrides default volumes for selected effects; the last call targets the entry just before
	/// END. InitVolumeLevels scales these afterwards, so 0.5 ends as 0.375.
	/// </summary>
	public void InitSoundFX() {
		InitSFX(0, 1f);
		InitSFX(1, 1f);
		InitSFX(6, 1f);
		InitSFX(7, 1f);
		InitSFX(8, 1f);
		InitSFX(9, 1f);
		InitSFX(10, 0.5f);
		InitSFX(14, 1f);
		InitSFX(15, 1f);
		InitSFX(16, 1f);
		InitSFX(17, 1f);
		InitSFX(19, 0.4f);
		InitSFX(20, 1f);
		InitSFX(21, 1f);
		InitSFX(24, 1f);
		InitSFX(25, 1f);
		InitSFX(26, 0.5f);
		InitSFX(27, 0.6f);
		InitSFX(30, 1f);
		InitSFX(32, 1f);

		InitSFX((int)SoundEffect.END-1 ,0.25f);
	}

	/// <summary>
	/// Sources must exist before UpdateAudio or PlaySound, which read a_source[i] unchecked.
	/// </summary>
	public void InitAudio() {
		InitVolumeLevels();
		for(int i = 0; i < MAX_SOURCES; i++) {
			a_object[i] = new GameObject("AUDIO" + i);
			a_source[i] = a_object[i].AddComponent<AudioSource>();
		}

		InitMusic();
		UpdateCamera(Vector2.zero);
	}

	public void UpdateCamera(Vector2 v) {
		if(
			float.IsNaN(v.x) ||
			float.IsNaN(v.y)
		) {
			return;
		}
		camera_pos.x = v.x;
		// y is stored negated and z keeps its old value; NaN input leaves the last position in
		// place.
		camera_pos.y = -v.y;
	}

	public AudioClip GetClip(int n) {
		return sound_effects[n];
	}
	
	public void InitVolumeLevels() {
		for(int i = 0; i < (int)SoundEffect.END; i++) {
			sound_effect_names[i]   = ((SoundEffect)i).ToString().ToLower();
			sound_effects[i]        = (AudioClip)Resources.Load("SoundFX/"+sound_effect_names[i]);
			sound_effects_volume[i] = 1f;
			sound_effects_pitch[i]  = false;
			sound_effects_cooldown[i] = 0f;
			sound_effects_variants[i] = 0;
		}
		InitSoundFX();

		// #=== Modifying volumes ===#
		for(int i = 0; i < (int)SoundEffect.END; i++) {
			sound_effects_volume[i] *= SOUND_VOLUME_MODIFIER;
		}
	}

	/// <summary>
	/// Random pitch is enabled only if pup &gt; 0 or pdn &lt; 0; the offset is drawn from [pdn,
	/// pup] and added to 1, so -0.1 and 0.1 give pitch 0.9 to 1.1.
	/// </summary>
	public void InitSFX(int idx, float vol=1f, float pup=0f, float pdn=0f, int var=0) {
		sound_effects_volume[idx] = vol;
		sound_effects_pitch[idx]  = (pup > 0f || pdn < 0f);
		sound_effects_pitchdn[idx] = pdn;
		sound_effects_pitchup[idx] = pup;
		sound_effects_variants[idx] = var;
	}


	public void UpdateAudio() {
		// #=== Sound effects cooldown setup ===#
		for(int i = 0; i < (int)SoundEffect.END; i++) {
			if(sound_effects_cooldown[i] > 0f) {
				sound_effects_cooldown[i] -= RG.FRAMETIME_ACTUAL;
			}
		}

		FindNextOpenAudioSlot();
	}

	/// <summary>
	/// Takes the first source that is not playing; sources stopped or finished since the last scan
	/// become eligible again.
	/// </summary>
	public void FindNextOpenAudioSlot() {
		a_open = -1;
		for(int i = 0; i < MAX_SOURCES; i++) {
			if(!a_source[i].isPlaying) {
				a_open = i;
				break;
			}
		}
	}

	/// <summary>
	/// Returns true and rearms the cooldown only once it has run down to zero or below; UpdateAudio
	/// does the counting down.
	/// </summary>
	public bool CanPlaySoundWithCooldown(int effect, float cooldown) {
		if(sound_effects_cooldown[effect] <= 0f) {
			sound_effects_cooldown[effect] = cooldown;
			return true;
		}
		return false;
	}

	public void KillAllSounds() {
		for(int i = 0; i < MAX_SOURCES; i++) {
			if(a_source[i].isPlaying) {
				a_source[i].Stop();
			}
		}
	}

	/// <summary>
	/// Accepts the -1 that PlaySound returns when no slot was free and ignores it.
	/// </summary>
	public void StopSound(int idx) {
		if(idx > -1) {
			if(a_source[idx].isPlaying) {
				a_source[idx].Stop();
			}
		}
	}

	/// <summary>
	/// Returns the pool index used, or -1 if every source is busy even after a fresh scan.
	/// </summary>
	private int PlaySound(int effect, Vector3 pos3d, float vol, float pitch) {
		// Check if a slot is available
		// Assign the new slot and Load the clip
		// Play it
		// return the slot

		if(a_open < 0) {
			FindNextOpenAudioSlot();

			if(a_open < 0) {
				if(debug_sounds) {
					Debug.Log("NO FREE SOUND SLOTS!");
				}
				return -1;
			}
		}
		var i = a_open;

		a_object[i].transform.position = pos3d;
		a_source[i].clip = sound_effects[effect];
		a_source[i].volume = vol;
		a_source[i].loop = false;
		a_source[i].pitch = 1f+pitch;
		a_source[i].Play();

		// The chosen slot is now playing, so a_open must move on before the next call.
		FindNextOpenAudioSlot();
		
		return i;
	}

	/// <summary>
	/// Variant: effect 5 with 3 variants plays 5, 6 or 7, using that entry's volume and pitch;
	/// no_var stops further recursion.
	/// </summary>
	public int PlayCuePos(int effect, int col, float vol=1f, float pitch = 0f, bool no_var=false) {
		// Play the sound positioned in respect to it's row and column
		if(!no_var && sound_effects_variants[effect] > 0) {
			return PlayCuePos(effect+UnityEngine.Random.Range(0, sound_effects_variants[effect]), col, vol, pitch, true);
		}
		if(debug_sounds) {Debug.Log("PLAYING SOUND EFFECT [POSITION]: "+sound_effect_names[effect]+" POS: "+col);}
		// x = (col - 2) * 100, so column 0 sits at -200, column 2 at 0 and column 4 at 200.
		var pos2d = Vector2.right*(col-2)*100f;
		pitch += sound_effects_pitch[effect] ? UnityEngine.Random.Range(sound_effects_pitchdn[effect],sound_effects_pitchup[effect]) : 0f;
		return PlaySound(effect, pos2d, sound_effects_volume[effect]*vol*volume_fx, pitch);
	}
	/// <summary>
	/// Same variant and pitch handling as PlayCuePos, but the sound is placed at camera_pos.
	/// </summary>
	public int PlayCue(int effect, float vol=1f, float pitch = 0f, bool no_var=false) {
		// Center Sound effect
		if(!no_var && sound_effects_variants[effect] > 0) {
			return PlayCue(effect+UnityEngine.Random.Range(0, sound_effects_variants[effect]), vol, pitch, true);
		}
		if(debug_sounds) {Debug.Log("PLAYING 2D SOUND EFFECT: "+((SoundEffect)effect));}
		pitch += sound_effects_pitch[effect] ? UnityEngine.Random.Range(sound_effects_pitchdn[effect],sound_effects_pitchup[effect]) : 0f;
		return PlaySound(effect, camera_pos, sound_effects_volume[effect]*vol*volume_fx, pitch);
	}

	// --- --- --- MUSIC --- --- --- //
	public bool music_enabled = true;
	public AudioClip[] music_clips = new AudioClip[3];
	float[]       music_clips_volume = new float[3];
	AudioSource   music_source;
	AudioLowPassFilter music_filter;

	/// <summary>
	/// -1 until PlayMusic chooses a track; AdjustMusicVolume does nothing while it is -1.
	/// </summary>
	public int    current_track = 0;
	/// <summary>
	/// Eased filter amount, moved toward a target by AdjustMusicFilter.
	/// </summary>
	public float  current_filter;

	public void InitMusic() {
		music_source = gameObject.AddComponent<AudioSource>();
		music_filter = gameObject.AddComponent<AudioLowPassFilter>();
		music_source.priority = 0;
		InitMusicVolume();
		current_track = -1;
	}

	/// <summary>
	/// Each track ends at 0.35 * 0.75 = 0.2625.
	/// </summary>
	public void InitMusicVolume() {
		music_clips_volume[0] = 0.35f;
		music_clips_volume[1] = 0.35f;
		music_clips_volume[2] = 0.35f;

		// #=== Accounting for volume modifications ===#
		for(int i = 0; i < 3; i++) {
			music_clips_volume[i] *= MUSIC_VOLUME_MODIFIER;
		}
	}

	/// <summary>
	/// Restarts the current track from the start, or only stops playback when music is disabled.
	/// </summary>
	public void PlayCurrentTrack() {
		if(debug_sounds) {
			Debug.Log("Play current music track: "+music_enabled);
		}
		if(music_enabled) {
			if(music_source.isPlaying) {
				music_source.Stop();
			}

			music_source.clip   = music_clips[current_track];
			music_source.volume = music_clips_volume[current_track];
			music_source.loop = true;
			music_source.priority = 0;
			music_source.Play();
			// Passing current_filter as the target re-applies the filter without moving it.
			AdjustMusicFilter(current_filter);
		} else {
			if(music_source.isPlaying) {
				music_source.Stop();
			}
		}
	}

	public void StopMusic() {
		if(music_source.isPlaying) {
			music_source.Stop();
		}
	}

	public void AdjustMusicVolume(float volume) {
		if(current_track > -1 && music_source != null) {
			music_source.volume = music_clips_volume[current_track]*volume;
		}
	}

	/// <summary>
	/// Each call moves current_filter at most 0.025 down (never below 0) or 0.05 up, so repeated
	/// calls ease toward the target.
	/// </summary>
	public void AdjustMusicFilter(float filter) {
		if(music_source == null) {
			return;
		}
		if(filter < current_filter) {
			current_filter = Mathf.Max(current_filter-0.025f, filter);
			current_filter = Mathf.Max(0f, current_filter);
		} else {
			current_filter = Mathf.Min(current_filter+0.05f, filter);
		}
		// Cutoff uses the amount clamped to 0..1: 0 gives 22000 Hz, 0.5 gives 12250 Hz, 1 gives
		// 2500 Hz; resonance and pitch use the unclamped value, so 1 halves the pitch.
		music_filter.cutoffFrequency = 22000f - Mathf.Clamp01(current_filter)*19500f;
		music_filter.lowpassResonaceQ= 1f + current_filter*0.5f;
		music_source.pitch = 1f - current_filter*0.5f;
	}

	public void PauseMusic() {
		if(music_source != null) {
			music_source.Pause();
		}
	}

	/// <summary>
	/// Resumes a paused track; does nothing while music is disabled.
	/// </summary>
	public void UnPauseMusic() {
		if(music_source != null && music_enabled) {
			if(!music_source.isPlaying) {
				music_source.Play();
			}
		}
	}

	/// <summary>
	/// The same track keeps playing unless force is true.
	/// </summary>
	public void PlayMusic(int track, bool force = false) {
		if(track != current_track || force) {
			current_track = track;
			PlayCurrentTrack();
		}
	}
}
