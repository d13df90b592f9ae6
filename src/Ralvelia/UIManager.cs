/*
 * Keeps a fixed pool of 32 UIElement slots for one layer; Initialize must run first, as it builds
 * the array and sets the owner that every Create call passes on. Each CreateUIElement overload
 * takes the lowest slot whose element is not alive, hands it that index and returns it, or returns
 * -1 and creates nothing when all are alive. Update and Draw visit alive elements only, and the
 * destroy calls start FadeAndDie rather than freeing slots themselves.
 */
using UnityEngine;

namespace Ralvelia
{
	// A pool of UI elements (screens, buttons, pop-ups) for one layer of RGame.ui_manager.
	public class UIManager
	{
		public const int MAX_ELEMENTS = 32;
		public UIElement[] ui_element;
		private RGame game;
		private int owner;
		/// <summary>
		/// Scratch list of slot indices that Draw rebuilds on every call; it is MAX_ELEMENTS long
		/// so it can hold every slot at once.
		/// </summary>
		private int[] draw_order = new int[MAX_ELEMENTS];

		public UIManager(RGame g)
		{
			game = g;
		}

		public void Initialize(int o)
		{
			owner = o;
			ui_element = new UIElement[MAX_ELEMENTS];
			for (int i = 0; i < MAX_ELEMENTS; i++) ui_element[i] = new UIElement(game);
		}

		// index of a free slot, -1 when all are alive
		private int FreeSlot()
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (!ui_element[i].alive) return i;
			}
			return -1;
		}

		public int CreateUIElement(Vector2 pos, int sort, UIElementType type)
		{
			int i = FreeSlot();
			if (i > -1) ui_element[i].Create(pos, i, sort, type, owner);
			return i;
		}

		public int CreateUIElement(Vector2 pos, int sort, UIElementType type, string s1)
		{
			int i = FreeSlot();
			if (i > -1) ui_element[i].Create(pos, i, sort, type, owner, s1);
			return i;
		}

		public int CreateUIElement(Vector2 pos, int sort, UIElementType type, int c1)
		{
			int i = FreeSlot();
			if (i > -1) ui_element[i].Create(pos, i, sort, type, owner, c1);
			return i;
		}

		public int CreateUIElement(Vector2 pos, int sort, UIElementType type, string s1, string s2, string s3, string s4, string s5)
		{
			int i = FreeSlot();
			if (i > -1) ui_element[i].Create(pos, i, sort, type, owner, s1, s2, s3, s4, s5);
			return i;
		}

		public void Update(bool active)
		{
			// An inactive layer skips every element's Update, though Draw still draws its
			// elements.
			if (!active) return;
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (ui_element[i].alive) ui_element[i].Update();
			}
		}

		// alive elements, lowest sort first so the highest is drawn on top
		public void Draw()
		{
			int n = 0;
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (!ui_element[i].alive) continue;
				int j = n++;
				// Insertion by sort; the strict > keeps equal sorts in slot order, e.g. alive
				// slots 0, 1, 2 with sorts 5, 2, 5 draw as 1, 0, 2.
				for (; j > 0 && ui_element[draw_order[j - 1]].sort > ui_element[i].sort; j--) draw_order[j] = draw_order[j - 1];
				draw_order[j] = i;
			}
			for (int i = 0; i < n; i++) ui_element[draw_order[i]].Draw();
		}

		// every element slides out and dies
		public void DestroyAll()
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (ui_element[i].alive) ui_element[i].FadeAndDie();
			}
		}

		public void DestroyType(UIElementType type)
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (ui_element[i].alive && ui_element[i].type == type) ui_element[i].FadeAndDie();
			}
		}

		public bool TypeExists(UIElementType type)
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (ui_element[i].alive && ui_element[i].type == type) return true;
			}
			return false;
		}
	}
}
