using UnityEngine;  

namespace Ralvelia 
{
public class GameCamera
{
  //Constants
  //Shakes
  public const int MAX_ACTIVE_SHAKES = 10;
  //A simpler storage of data for camera shakes
  //Each row holds pairs of TIME and STRENGTH, ended by a negative time
  public float[,] camera_shake =
  {
    {0, 1, 0.1f, 0.2f, 0.2f, 0, -1, 0, -1},
    {0, 1, 0.2f, 0.2f, 0.4f, 0, -1, 0, -1},
    {0, 1, 0.3f, 0.2f, 0.6f, 0, -1, 0, -1},
    {0, 1, 0.4f, 0.2f, 0.8f, 0, -1, 0, -1},
    {0, 1, 0.1f, 0.6f, 0.2f, 0, -1, 0, -1},
    {0, 1, 0.2f, 0.6f, 0.4f, 0, -1, 0, -1},
    {0, 1, 0.3f, 0.6f, 0.6f, 0, -1, 0, -1},
    {0, 1, 0.4f, 0.6f, 0.8f, 0, -1, 0, -1},
    {0, 1, 0.6f, 0.4f, 1.5f, 0, -1, 0, -1},
    {0, 1, 0.8f, 0.4f, 2, 0, -1, 0, -1},
    {0, 1, 1, 0.4f, 2.5f, 0, -1, 0, -1},
    {0, 1, 1.5f, 0.4f, 3, 0, -1, 0, -1},
    {0, 1, 0.1f, 0.4f, 0.2f, 0, -1, 0, -1},
    {0, 1, 0.2f, 0.4f, 0.4f, 0, -1, 0, -1},
    {0, 1, 0.3f, 0.4f, 0.6f, 0, -1, 0, -1},
    {0, 1, 0.4f, 0.4f, 0.8f, 0, -1, 0, -1},  
    {0, 1, 0.1f, 0.4f, 0.2f, 0, -1, 0, -1},
    {0, 1, 0.2f, 0.4f, 0.4f, 0, -1, 0, -1},
    {0, 1, 0.3f, 0.4f, 0.6f, 0, -1, 0, -1},
    {0, 1, 0.4f, 0.4f, 0.8f, 0, -1, 0, -1}
  };
  //Constants for defaults
  private const float DEFAULT_STRENGTH = 1;
  
  //Camera                    
  public int next_shake;
  public CameraShakeType[] shake_type;    //Type of shake that should be handled.
  public float[] shake_time;              //Time into the current shake
  public float[] shake_strength;          //Strength preset for the current shake
  public bool[] shake_active;             //True if the shake slot is in use
  public Vector2 shake;                   //Final value of shake to be applied
  public Vector2 screen_center;           //Base center of the screen which shake is added on to
  public float scale;

  //Reference
  public RGame game;

  //Helper Vectors
  private Vector2 v = Vector2.zero;

  public GameCamera(RGame g){
    game = g;
    shake_type = new CameraShakeType[MAX_ACTIVE_SHAKES];
    shake_strength = new float[MAX_ACTIVE_SHAKES];
    shake_time = new float[MAX_ACTIVE_SHAKES];
    shake_active = new bool[MAX_ACTIVE_SHAKES];
    next_shake = 0;
  }
  
  public void InitializeCamera(Vector2 sc, float s)
  {
    //init screen center
    screen_center = sc;
  }

  //Update
  public void Update()
  {
    //Shaking
    CalculateShakes();

    //Apply the calculated camera position
    game.game_manager.main_camera.UpdateCamera(screen_center, shake);
  }

  //Play a camera shake
  public void PlayShake(CameraShakeType cst, float s, bool replace = false)
  {
    // Restarts the first active shake of the same type in place instead of taking a new slot.
    if(replace)
    {
      //Search list of active shakes to see if one is active of this type, but don't range fail
      for(int i = 0; i < MAX_ACTIVE_SHAKES; i++)
      {
        // Unused slots hold the enum's default type, so the active check keeps them from matching.
        if(cst == shake_type[i] && shake_active[i])
        {
          shake_time[i] = 0;
          shake_strength[i] = s;
          return;
        }
      }
    }
    shake_type[next_shake] = cst;
    shake_time[next_shake] = 0;                     
    shake_strength[next_shake] = s;
    shake_active[next_shake] = true;
    // Slots are reused round-robin, so the oldest shake is overwritten once all MAX_ACTIVE_SHAKES
    // are taken.
    next_shake = (next_shake + 1) % MAX_ACTIVE_SHAKES;
  }

  //Calculates amount to shake camera based on active shakes
  public void CalculateShakes()
  {
    //Reset the final shake value
    shake = Vector2.zero; 
    
    //Iterate through all current shakes
    for (int i = 0; i < MAX_ACTIVE_SHAKES; i++)
    {
      //If active, add details
      if(shake_active[i])
      {          
        //Compare the time
        int cst = (int)shake_type[i];
        // The enum's integer value selects the row of camera_shake, so every CameraShakeType needs
        // a matching row.
        float time = shake_time[i];

        //Get correct max strength for this type
        float strength = GetCameraShakeStrength(cst, time);     

        //Apply strength
        strength *= shake_strength[i];
                
        //Calculate shake value for current frame and add to total
        shake += ProcessShake(shake_type[i], time, strength);
        
        //Advance the time of the shake
        shake_time[i] += RGame.FRAMETIME_ACTUAL;
      }
    }
  }

  //Gets the correct (max) strength dependent on time and type
  public float GetCameraShakeStrength(int st, float t)
  {
    //Step 1 - Find time
    bool found = false;

    // Each row is read as (time, strength) pairs, so i always lands on a time. t must not be below
    // the row's first time (0), or the interpolation below would read before the row's start.
    int i = 0;
    while(!found){
      //Equal
      if(t == camera_shake[st, i])
      {
        return camera_shake[st, i + 1];
      }
      //Too high
      else if(t < camera_shake[st, i])
      {
        // Interpolates t between the previous and current pair. For row 0 at t = 0.05, this maps t
        // from [0, 0.1] onto strengths [1, 0.2].
        return RGlobal.MapRange(camera_shake[st, i - 2], camera_shake[st, i], t, camera_shake[st, i - 1], camera_shake[st, i + 1]);
      }
      //Otherwise its too low, iterate again or exit saying there were no times left
      else if(camera_shake[st, i] < 0)
      {
        // Reached only at the -1 terminator: past its last time a shake yields 0, but its slot
        // stays active.
        return 0;
      }
      i += 2;
    }

    return 0;
  }

  //Calculates a specific shake
  public Vector2 ProcessShake(CameraShakeType st, float time, float current_strength)
  {
    //Determine shake amount
    float shake_amount = 1 * (game.opt_reduce_shake ? 0.3f : 1);

    //Apply axis corrections
    switch(st)
    {
    //SIDEWAYS SHAKE
    case CameraShakeType.SIDEWAYS_0: 
    case CameraShakeType.SIDEWAYS_1: 
    case CameraShakeType.SIDEWAYS_2: 
    case CameraShakeType.SIDEWAYS_3:       
        // Sideways shakes move six times more horizontally than vertically. At strength 1 with
        // reduced shake, x stays within ±0.45.
        v.y = current_strength * Random.Range(-0.25f, 0.25f) * shake_amount;
        v.x = current_strength * Random.Range(-1.5f, 1.5f) * shake_amount;  
        return v;
    //UP AND DOWN SHAKE
    case CameraShakeType.UPDOWN_0: 
    case CameraShakeType.UPDOWN_1: 
    case CameraShakeType.UPDOWN_2: 
    case CameraShakeType.UPDOWN_3: 
        v.x = current_strength * Random.Range(-0.25f, 0.25f) * shake_amount;
        v.y = current_strength * Random.Range(-1.5f, 1.5f) * shake_amount;  
        return v;
    //DEFAULT (OMNI) SHAKE
    default: 
        // Every type not listed above shakes evenly on both axes.
        v.x = current_strength * Random.Range(-1f, 1f) * shake_amount;
        v.y = current_strength * Random.Range(-1f, 1f) * shake_amount;  
        return v;
    }
  }
}

}// End Namespace
