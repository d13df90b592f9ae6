using UnityEngine;
using Ralvelia;

// The MonoBehaviour Unity runs: it sets up the camera and audio, creates the game and drives it
// each frame, and saves when the application pauses or quits. The scene hands it its parts.
public class UnityManager : MonoBehaviour
{
	public UnityAudioLayer audio_layer_script;
	public UnityRenderLayer[] render_layer_script;
	public Material base_material;
	public Collider box;
	public UnityCamera main_camera;
	public float w_i;	// screen width in inches
	public float h_i;	// screen height in inches
	public RGame game;

	void Start()
	{
		w_i = Screen.width / Screen.dpi;
		h_i = Screen.height / Screen.dpi;
		main_camera = new UnityCamera();
		main_camera.Init(UnityCamera.DEFAULT_RATIO);
		audio_layer_script.InitAudio();

		game = new RGame(this);
		game.InitAtlasUVs();
		game.InitDrawing();
		game.Initialize();
	}

	// Draw after Update: it sets the menu selection under the mouse that the next Update reads.
	void Update()
	{
		game.Update();
		game.Draw();
		render_layer_script[0].DrawFinal();
		audio_layer_script.UpdateAudio();
	}

	void OnApplicationPause(bool pause)
	{
		if (pause) game.SaveToDevice();
	}

	void OnApplicationQuit()
	{
		game.SaveToDevice();
	}

	public void SetMipBias(float bias)
	{
		base_material.mainTexture.mipMapBias = bias;
	}

	public static void DebugOut(string s)
	{
		Debug.Log(s);
	}
}
