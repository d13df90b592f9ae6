using UnityEngine;

namespace Ralvelia{
  //Achievement pop-ups
  public class Achievements
  {
    //Data storage
    public string[] achieve_names;      //Labels of the achievements
    public long[] achieve_goal;         //Amount that needs to happen to progress an achievement
    public long[] achieve_value;        //Current value of achievements
    public bool[] achieve_complete;     //True if the achievement has been completed

    //Achievement indexes by name
    public enum Types { BLOCKS, SWYPES, FOUR_BLOCKS, FIVE_BLOCKS }

    //Game data
    RGame game;

    //Constructor
    //gm - reference to RGame
    public Achievements(RGame gm)
    {
      //Save references to essential classes
      game = gm;    
      //Initialize the achievement arrays to be able to store the proper sizes
      achieve_names = new string[10];
      achieve_goal = new long[10];
      achieve_value = new long[10];
      achieve_complete = new bool[10];

      //Initialize arrays to zero values for new player creation
      for (int i = 0; i < 10; i++)
      {
        achieve_value[i] = 0;
        achieve_complete[i] = false;
      }

      //Set up the details of the achievements   
      int k;

      // Slots 0 to 3 must keep the order of Types, which callers cast to int; slots 4 to 9 have no
      // enum name, and every type passed below must be 0 to 9.
      k = 1;
      achieve_goal[k] = 250;
      achieve_names[k] = "SWYPES";

      k = 0;
      achieve_goal[k] = 2500;
      achieve_names[k] = "BLOCKS";

      k = 2;
      achieve_goal[k] = 125;
      achieve_names[k] = "4-BLOCKS";

      k = 3;
      achieve_goal[k] = 25;
      achieve_names[k] = "5-BLOCKS";

      k = 4;
      achieve_goal[k] = 5;
      achieve_names[k] = "CLOSE CALLS";

      k = 6;
      achieve_goal[k] = 5;
      achieve_names[k] = "SCORE 500";

      k = 5;
      achieve_goal[k] = 1;
      achieve_names[k] = "SCORE 2500";

      k = 7;
      achieve_goal[k] = 25;
      achieve_names[k] = "+25 SWYPES";

      k = 8;
      achieve_goal[k] = 5;
      achieve_names[k] = "+50 SWYPES";

      k = 9;
      achieve_goal[k] = 1;
      achieve_names[k] = "+75 SWYPE";
    }

    //Gets the current number of achievements that have been cleared
    public int GetAchievementCount()
    {
      int total = 0;
      for(int i = 0; i < 10; i++)
      {
        if(achieve_complete[i])
        {
          total++;
        }
      }
      return total;
    }

    //Returns true if the player has completed an achievement and handle any (one time) pop-up messages
    //type - achievement to check
    public bool AchieveCompare(int type)
    {
      // Marks complete and raises the pop-up on every call while the goal is met; the Add and Max
      // methods skip this call once a slot is complete, so the pop-up appears only once.
      if(achieve_value[type] >= achieve_goal[type])
      {     
        //Mark the achievement as complete and set up game pop-up notification
        achieve_complete[type] = true;
        // A goal of 1 shows only the name, e.g. "SCORE 2500"; a goal of 250 shows "250 SWYPES".
        string str = achieve_goal[type] > 1 ? achieve_goal[type].ToString() + " " : string.Empty;
        str += achieve_names[type];
        game.NewAchievement(str, type);

        return true;
      }
      else
      {
        return false;
      }
    }

    //Adds to the total value of an achievement and returns true if it was cleared
    //When it's cleared, it also sets the completion boolean to true
    //type - achievement to manipulate
    public bool AchieveAdd(int type)
    {
      achieve_value[type]++;

      //Check if the achievement has been cleared
      if(!achieve_complete[type] && AchieveCompare(type))
      {
        return true;
      }      
      return false;
    }

    //Adds a value (usually specific to the achievement) and returns true if it was cleared
    //When it's cleared, it also sets the completion boolean to true
    //type - achievement to manipulate
    //new_value - value to add by
    public bool AchieveAddValue(int type, long new_value)
    {      
      // A negative amount lowers progress but never clears a completion already recorded.
      achieve_value[type] += new_value;

      //Check if the achievement has been cleared
      if (!achieve_complete[type] && AchieveCompare(type))
      {
        return true;
      }      
      return false;
    }

    //Returns true if the player has completed an achievement and sets the achievement to always be the highest value
    //type - achievement to check
    //new_value - value to set to
    public bool AchieveMax(int type, long new_value)
    {      
      // Keeps the highest value seen: 300 then 200 leaves 300, so a weaker later result never
      // undoes progress.
      achieve_value[type] = new_value > achieve_value[type] ? new_value : achieve_value[type];

      //Check if the achievement has been cleared
      if (!achieve_complete[type] && AchieveCompare(type))
      {
        return true;
      }      
      return false;
    }
  }
}//Close namespace
