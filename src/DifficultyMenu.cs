using Microsoft.Xna.Framework;
#if WINDOWS
using Microsoft.Xna.Framework.Input;
#endif
#if XBOX
using Microsoft.Xna.Framework.GamerServices;
#endif

namespace ChopperStormV1_5
{
    class DifficultyMenu : MenuObject
    {
        private string[] DifficultyNames = new string[3] { "Recruit", "Pilot", "Ace" };
        public DifficultyMenu(Vector2 position)
            : base(position, MenuType.Toggle)
        {
            this.Name = "Campaign Difficulty";
            this.Description = "Change the Difficulty of Campaign Mode";
        }
        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);
            this.ValueString = DifficultyNames[SaveManager.savedGameData.Difficulty];
        }
        public override void Select1()
        {
            if (SaveManager.savedGameData.Difficulty < 2)
            {
                base.Select1();
                SaveManager.savedGameData.Difficulty++;
                this.ValueString = DifficultyNames[SaveManager.savedGameData.Difficulty];
            }
        }
        public override void Select2()
        {
            if (SaveManager.savedGameData.Difficulty > 0)
            {
                base.Select1();
                SaveManager.savedGameData.Difficulty--;
                this.ValueString = DifficultyNames[SaveManager.savedGameData.Difficulty];
            }
        }
    }
}
