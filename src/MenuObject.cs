/*
 * Gamepad-driven menu entries for the game's menus, with a base class that works in one of three
 * modes and subclasses that adjust music volume, refuel a helicopter, open the armory and buy
 * ammo. The owner calls Initialize with a player index, then calls Update every frame and Draw to
 * render. Update compares InputManager's previous and current pad states to find fresh presses and
 * sends them to Select1 or Select2. Popups set the shared MenuObjectManager.popupMenuPresent flag
 * on Initialize and clear it on Deactivate, and they hand control back through
 * MenuObjectManager.GotoMenu or the shared notifyAndGoPopupMenu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    /// <summary>
    /// One menu entry whose input handling and drawing depend on menuType. Subclasses change its
    /// behaviour by overriding Select1, Select2, Update or Draw.
    /// </summary>
    public class MenuObject
    {
        /// <summary>
        /// Chooses how the entry reacts and draws. Normal fires on confirm, Toggle also steps a
        /// value left or right, and Popup draws a boxed dialog that reacts without being
        /// highlighted.
        /// </summary>
        public enum MenuType
        {
            Normal,
            Toggle,
            Popup
        }
        public bool Active;
        /// <summary>
        /// The highlight shadow is drawn 3 pixels right and 3 pixels down from the text.
        /// </summary>
        public Vector2 ShadowOffsetPosition = new Vector2(3);
        /// <summary>
        /// For Normal and Toggle entries, input is only handled while this is true. Popups ignore
        /// it.
        /// </summary>
        public bool Highlighted;
        /// <summary>
        /// Indexes InputManager's per-player pad state arrays. Select1 and Select2 loop over
        /// indices 0 to 3, so valid values are 0 to 3.
        /// </summary>
        public int playerIndex = 0;
        public MenuType menuType;
        public string Name;
        public string Description;
        public SpriteFont Font;
        public int BorderWidth = 1;
        public Vector2 Position;
        public Vector2 DescriptionPosition;
        public bool ShowDescription = false;
        /// <summary>
        /// For popups these flags control both whether the A/B prompt is drawn and whether the base
        /// Update accepts that button.
        /// </summary>
        public bool ShowAButton = true;
        public bool ShowBButton = true;
        string AButtonText = "Confirm";
        string BButtonText = "Cancel";                 
        /// <summary>
        /// Only the Popup constructor branch sets this, so only popups have a box to draw.
        /// </summary>
        Rectangle BorderRectangle;
        /// <summary>
        /// Text shown after the name as "Name : Value" for Toggle entries.
        /// </summary>
        public string ValueString;

        /// <summary>
        /// Picks a font per type. Normal and Toggle get a description anchor near the lower right
        /// of the screen. Popup leaves DescriptionPosition at zero because its description is
        /// centred on Position instead.
        /// </summary>
        public MenuObject(Vector2 position, MenuType type)
        { 
            Position = position;
            menuType = type;
            switch (type)
            {
                case MenuType.Normal:
                case MenuType.Toggle:
                    Font = FontManager.MenuNormalFont;
                    DescriptionPosition = new Vector2(1230, 670);
                    break;
                case MenuType.Popup:
                    Font = FontManager.MenuPopupFont;
                    // A 600x400 box centred on Position. For Position (640,360) the box starts at
                    // (340,160) and reaches (940,560).
                    BorderRectangle = new Rectangle((int)Position.X - 300, (int)Position.Y - 200, 600, 400);
                    break;
            }           
            
        }

        /// <summary>
        /// Marks the entry active and binds it to one player's pad. A popup also raises the shared
        /// popup flag, which Deactivate lowers again.
        /// </summary>
        public virtual void Initialize(int playerIndex)
        {
            Active = true;
            this.playerIndex = playerIndex;
            if (menuType == MenuType.Popup)
            {
                MenuObjectManager.popupMenuPresent = true;
            }
        }

        /// <summary>
        /// Each input is detected as a change from the previous state to the current one, so
        /// holding a button or stick fires only once. At most one of Select1 or Select2 runs per
        /// call.
        /// </summary>
        public virtual void Update()
        {
            if (Highlighted && menuType != MenuType.Popup)
            {
                // && binds tighter than ||, so this reads as a fresh A press OR a fresh Start
                // press.
                if (     InputManager.previousGamePadState[playerIndex].Buttons.A == ButtonState.Released
                      && InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Pressed
                      || InputManager.previousGamePadState[playerIndex].Buttons.Start == ButtonState.Released
                      && InputManager.currentGamePadState[playerIndex].Buttons.Start == ButtonState.Pressed)
                {
                    Select1();
                }
                else if(
                            menuType == MenuType.Toggle
                            && (
                                (
                                  InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.X < MenuObjectManager.StickThreshold 
                                  && InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.X >= MenuObjectManager.StickThreshold 
                                )
                                ||
                                (
                                  InputManager.previousGamePadState[playerIndex].DPad.Right == ButtonState.Released
                                  && InputManager.currentGamePadState[playerIndex].DPad.Right == ButtonState.Pressed
                                )
                                || InputManager.CheckJustPressed(playerIndex, Buttons.RightShoulder)
                               )
                        )
                { 
                    // A Toggle entry steps forward when the left stick crosses the positive
                    // threshold, or on a fresh D-pad Right or right shoulder press. A Normal entry
                    // never reaches Select2 from here.
                    Select1();
                }
                else if( 
                            menuType == MenuType.Toggle 
                            && (
                                (
                                    InputManager.previousGamePadState[playerIndex].Buttons.X == ButtonState.Released 
                                    && InputManager.currentGamePadState[playerIndex].Buttons.X == ButtonState.Pressed
                                )
                                ||
                                ( 
                                  InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.X > -MenuObjectManager.StickThreshold 
                                  && InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.X <= -MenuObjectManager.StickThreshold 
                                )
                                ||
                                (
                                  InputManager.previousGamePadState[playerIndex].DPad.Left == ButtonState.Released
                                  && InputManager.currentGamePadState[playerIndex].DPad.Left == ButtonState.Pressed
                                )
                                || InputManager.CheckJustPressed(playerIndex, Buttons.LeftShoulder)
                               )
                        )
                { 
                    // Stepping back takes X, the stick crossing the negative threshold, D-pad Left
                    // or the left shoulder. X here is separate from the A/Start confirm above.
                    Select2();
                }
            }
            else if (menuType == MenuType.Popup)
            { 
                // Popups confirm with A or Start and cancel with B or Back, but only when the
                // matching button is shown. Hiding a button also turns off its input.
                if(
                        ShowAButton
                        && (
                            (
                                 InputManager.previousGamePadState[playerIndex].Buttons.A == ButtonState.Released
                                 && InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Pressed
                            )
                            || 
                            (
                                InputManager.previousGamePadState[playerIndex].Buttons.Start == ButtonState.Released
                                && InputManager.currentGamePadState[playerIndex].Buttons.Start == ButtonState.Pressed
                            )
                           )
                  )
                {  
                    Select1();
                }
                else if (
                                    ShowBButton
                                    && (
                                        (
                                             InputManager.previousGamePadState[playerIndex].Buttons.B == ButtonState.Released
                                             && InputManager.currentGamePadState[playerIndex].Buttons.B == ButtonState.Pressed
                                        )
                                        || 
                                        (
                                            InputManager.previousGamePadState[playerIndex].Buttons.Back == ButtonState.Released
                                            && InputManager.currentGamePadState[playerIndex].Buttons.Back == ButtonState.Pressed
                                        )
                                       )
                      )
                {
                    Select2(); 
                }
            }
            
        }

        /// <summary>
        /// Plays the sound for the type: Toggle uses the navigate sound, and Normal and Popup use
        /// the select sound.
        /// </summary>
        public virtual void Select1()
        {
            switch (menuType)
            {
                case MenuType.Toggle:
                    SoundManager.PlayMenuNavigate();
                    break;
                case MenuType.Normal:
                case MenuType.Popup:
                    SoundManager.PlaySelect();
                    break;
            }
            // Copies each pad's current state into previous, so any released-to-pressed check that
            // follows sees no new press until the states are refreshed. This stops one press from
            // also reaching another menu object.
            for (int i = 0; i < 4; i++)
            {
                InputManager.previousGamePadState[i] = InputManager.currentGamePadState[i];
            }
        }

        /// <summary>
        /// Mirrors Select1, except that Normal and Popup play the deselect sound. It clears the
        /// fresh-press edge for all four pads in the same way.
        /// </summary>
        public virtual void Select2()
        {
            switch (menuType)
            {
                case MenuType.Toggle:
                    SoundManager.PlayMenuNavigate();
                    break;
                case MenuType.Normal:
                case MenuType.Popup:
                    SoundManager.PlayDeselect();
                    break;
            }
            for (int i = 0; i < 4; i++)
            {
                InputManager.previousGamePadState[i] = InputManager.currentGamePadState[i];
            } 
        }

        public virtual void Confirm()
        {
           

        }

        /// <summary>
        /// Unhighlighted Normal and Toggle entries are drawn light green with a black outline.
        /// Highlighted ones get a dark green shadow, white outlined text and an optional
        /// description. Popups draw a box, a centred description and the button prompts.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            switch (menuType)
            {
                case MenuType.Normal:
                    if (Highlighted == false)
                    {
                        // Draw unselected options
                        Game1.DrawStringBorder(spriteBatch,
                            Font,
                            Name,
                            Position,
                            Color.LightGreen,
                            BorderWidth,
                            Color.Black,
                            Color.Black,
                            Color.Black,
                            Color.Black);
                    }
                    else
                    {
                        if (Highlighted == true)
                        {
                            // Draw Shadow 
                            spriteBatch.DrawString(Font,
                                Name,
                                Position + ShadowOffsetPosition,
                                Color.DarkGreen);

                            // Selected option will be brighter and also have an outline
                            Game1.DrawStringBorder(spriteBatch,
                                Font,
                                Name,
                                Position,
                                Color.White,
                                BorderWidth,
                                Color.Black,
                                Color.Black,
                                Color.Black,
                                Color.Black);

                            if (ShowDescription == true)
                            {
                                // Subtracting the measured width right-aligns the Normal
                                // description, so its right edge sits at x=1230 whatever its
                                // length.
                                spriteBatch.DrawString(Font,
                                    Description,
                                    DescriptionPosition - new Vector2(Font.MeasureString(Description).X, 0),
                                    Color.White);
                            }
                        }
                    }
                break;

                case MenuType.Toggle:
                    if (Highlighted == false)
                    {
                        // Draw unselected options
                        Game1.DrawStringBorder(spriteBatch,
                            Font,
                            Name + " : " + ValueString,
                            Position,
                            Color.LightGreen,
                            BorderWidth,
                            Color.Black,
                            Color.Black,
                            Color.Black,
                            Color.Black);
                    }
                    else
                    {
                        if (Highlighted == true)
                        {
                            // Draw Shadow 
                            spriteBatch.DrawString(Font,
                                Name + " : " + ValueString,
                                Position + ShadowOffsetPosition,
                                Color.DarkGreen);

                            // Selected option will be brighter and also have an outline
                            Game1.DrawStringBorder(spriteBatch,
                                Font,
                                Name + " : " + ValueString,
                                Position,
                                Color.White,
                                BorderWidth,
                                Color.Black,
                                Color.Black,
                                Color.Black,
                                Color.Black);

                            if (ShowDescription == true)
                            {
                                // Unlike Normal, the Toggle description is drawn left-aligned
                                // starting at DescriptionPosition.
                                spriteBatch.DrawString(Font,
                                    Description,
                                    DescriptionPosition,
                                    Color.White);
                            }
                        }
                    }
                break;
                case MenuType.Popup:
                    // Stretches the one-pixel texture over the box to fill it black, then outlines
                    // it 3 pixels wide in white.
                    spriteBatch.Draw(Game1.WhitePixel, BorderRectangle, Color.Black);
                    Game1.DrawBorder(spriteBatch,
                        Game1.WhitePixel,
                        BorderRectangle,
                        3,
                        Color.White);
                    // Subtracting half the measured size centres the text on both axes, raised 15
                    // pixels above Position.
                    spriteBatch.DrawString(Font,
                        Description,
                        Position 
                        + new Vector2(0,-15)
                        - 0.5f * Font.MeasureString(Description), 
                        Color.White);
                    if (ShowAButton == true)
                    {
                        // The A prompt sits 220 pixels left of centre and the B prompt 65 pixels
                        // right, both 100 pixels below.
                        MenuObjectManager.DrawButton(spriteBatch, 
                            Buttons.A, 
                            Position + new Vector2(-220, 100),
                            Font,
                            AButtonText);
                    }
                    if (ShowBButton == true)
                    {
                        MenuObjectManager.DrawButton(spriteBatch, 
                            Buttons.B, 
                            Position + new Vector2(65, 100),
                            Font,
                            BButtonText);
                    }
                break;
            }
        }

        /// <summary>
        /// Clears Active and Highlighted. A popup also lowers the shared popup flag, so a popup
        /// must be deactivated before another one is initialized if that flag has to end up set.
        /// </summary>
        public virtual void Deactivate()
        {
            Active = false;
            Highlighted = false;
            if (menuType == MenuObject.MenuType.Popup)
                MenuObjectManager.popupMenuPresent = false;
        }
    }

    /// <summary>
    /// A Toggle entry that changes SaveManager's music volume in steps of 0.1 between 0 and 1, and
    /// applies each change to MediaPlayer.
    /// </summary>
    class MusicMenu : MenuObject
    {
        public MusicMenu(Vector2 position)
            : base(position, MenuType.Toggle)
        {
            Name = "Music";
            Description = "Adjust Music Volume";
            // Shows the 0 to 1 volume on a 0 to 10 scale, so a volume of 0.5 is shown as 5.
            ValueString = (SaveManager.savedGameData.MusicVolume * 10).ToString();                
        }

        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);
            // Reads the saved volume again on every Initialize so the shown value matches changes
            // made since construction.
            ValueString = (SaveManager.savedGameData.MusicVolume * 10).ToString();
        }

        /// <summary>
        /// At 1 or above nothing happens, not even the navigate sound. Below 1 it adds 0.1, rounds,
        /// clamps and pushes the result to MediaPlayer.
        /// </summary>
        public override void Select1()
        {
            if (SaveManager.savedGameData.MusicVolume < 1f)
            {
                base.Select1();
                SaveManager.savedGameData.MusicVolume = SaveManager.savedGameData.MusicVolume + 0.1f;
                // Rounding volume×10 to a whole number keeps the value on exact tenths so float
                // error cannot build up. For example 0.7+0.1 gives about 0.79999995, which rounds
                // to 8 and becomes 0.8.
                SaveManager.savedGameData.MusicVolume = (float)(Math.Round(SaveManager.savedGameData.MusicVolume * 10) * .1f);
                if (SaveManager.savedGameData.MusicVolume > 1f)
                    SaveManager.savedGameData.MusicVolume = 1f;
                ValueString = (SaveManager.savedGameData.MusicVolume * 10).ToString();
                MediaPlayer.Volume = SaveManager.savedGameData.MusicVolume;
            }
        }

        /// <summary>
        /// Same steps going down: it only acts when the volume is above 0, then subtracts 0.1,
        /// snaps to tenths and clamps at 0.
        /// </summary>
        public override void Select2()
        {
            if (SaveManager.savedGameData.MusicVolume > 0f)
            {
                base.Select2();
                SaveManager.savedGameData.MusicVolume = SaveManager.savedGameData.MusicVolume - 0.1f;
                SaveManager.savedGameData.MusicVolume = (float)(Math.Round(SaveManager.savedGameData.MusicVolume * 10) * .1f);
                if (SaveManager.savedGameData.MusicVolume < 0f)
                    SaveManager.savedGameData.MusicVolume = 0f;
                ValueString = (SaveManager.savedGameData.MusicVolume * 10).ToString();
                MediaPlayer.Volume = SaveManager.savedGameData.MusicVolume;
            }
        }        
    }
    #region Popup Menus    

    /// <summary>
    /// A popup that moves fuel from the carrier to the selected helicopter while A is held, and
    /// returns to the hangar options on B.
    /// </summary>
    public class HelicopterRefueler : MenuObject
    {
        /// <summary>
        /// Stays false until A is seen released, so the A press that opened this popup does not
        /// start pumping fuel at once.
        /// </summary>
        bool Ready;
        public HelicopterRefueler()
            : base(new Vector2(640, 360), MenuType.Popup)
        {
            Name = "Gas Pump";
            Description = "";
        }

        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);
            Ready = false;
        }

        /// <summary>
        /// Left empty so a confirm press through the base path does nothing. Pumping is handled
        /// directly in Update.
        /// </summary>
        public override void Select1()
        {

        }

        /// <summary>
        /// Plays the deselect sound, clears fresh presses, returns to HangarOptions and highlights
        /// the refuel entry there.
        /// </summary>
        public override void Select2()
        {
            base.Select2();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.HangarOptions, playerIndex);
            MenuObjectManager.Highlight(MenuObjectManager.refuelMenu, playerIndex);
        }

        /// <summary>
        /// Replaces the base popup input. B uses a fresh-press check, while A is read as held, so
        /// fuel keeps flowing for every Update that A stays down.
        /// </summary>
        public override void Update()
        {
            if (InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Released)
            {
                Ready = true;
            }
            if (Ready == true)
            {
                if (InputManager.CheckJustPressed(playerIndex, Buttons.B))
                {
                    Select2();
                }
                else if (InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Pressed)
                {
                    // The carrier-empty and helicopter-full cases each close this popup and open
                    // the shared notify popup, pointed back at HangarOptions with the refuel
                    // entry.
                    if (PlayerCarrier.Fuel <= 0)
                    {
                        // This popup deactivates first: Deactivate clears popupMenuPresent, which
                        // Initialize on the notify popup then sets.
                        Deactivate();
                        MenuObjectManager.notifyAndGoPopupMenu.Initialize(playerIndex);
                        MenuObjectManager.notifyAndGoPopupMenu.Description = "No fuel on board.\n\nVisit bridge to\norder more.";
                        MenuObjectManager.notifyAndGoPopupMenu.SetUp(MenuObjectManager.MenuState.HangarOptions, false, MenuObjectManager.refuelMenu);
                    }
                    else
                    {
                        PlayerHelicopter heli = PlayerHelicopterManager.playerHelicopters[MenuObjectManager.CurrentChopperIndex];
                        if (heli.Fuel >= heli.FuelMax)
                        {
                            Deactivate();
                            MenuObjectManager.notifyAndGoPopupMenu.Initialize(playerIndex);
                            MenuObjectManager.notifyAndGoPopupMenu.Description = "Helicopter fuel tanks\nare full.";
                            MenuObjectManager.notifyAndGoPopupMenu.SetUp(MenuObjectManager.MenuState.HangarOptions, false, MenuObjectManager.refuelMenu);
                        }
                        else
                        {
                            // Each Update with A held moves 10 units: the carrier loses 10 and the
                            // helicopter's AddFuel receives 10.
                            PlayerCarrier.ChangeFuel(-10);
                            heli.AddFuel(10);
                        }
                    }   
                } 
            }
        }

        /// <summary>
        /// The base draw gives the box and prompts. The description is empty, so two centred fuel
        /// lines are added at 45 and 15 pixels above the centre.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            PlayerHelicopter heli = PlayerHelicopterManager.playerHelicopters[MenuObjectManager.CurrentChopperIndex];
            base.Draw(spriteBatch);
            string text = "Base Fuel: " + PlayerCarrier.Fuel.ToString() + "/" + PlayerCarrier.maxFuel.ToString();
            spriteBatch.DrawString(Font, 
                text, 
                Position + new Vector2(-0.5f * Font.MeasureString(text).X,-45f), 
                Color.White);
            // Helicopter fuel is cast to int for display, which drops any fraction. For example
            // 37.6 is shown as 37.
            text = "Heli Fuel: " + ((int)heli.Fuel).ToString() + "/" + heli.FuelMax.ToString();
            spriteBatch.DrawString(Font, 
                text, 
                Position + new Vector2(-0.5f * Font.MeasureString(text).X, -15f), 
                Color.White);
            
        }
    }

    

    /// <summary>
    /// A Normal entry that plays the select sound and switches the menu state to Armory when
    /// confirmed.
    /// </summary>
    public class ArmoryMenu : MenuObject
    {
        public ArmoryMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Armory";
            Description = "Buy Weapons Sell Weapons, Ammo, and Fuel";
        }

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Armory, playerIndex);
        }

    }

    /// <summary>
    /// A popup for buying ammo for the current weapon. The stick sets a quantity that speeds up
    /// while held, X fills to the maximum, A buys and B backs out.
    /// </summary>
    public class ReloaderMenu : MenuObject
    {
        /// <summary>
        /// Like HelicopterRefueler, stays false until A is seen released, so the opening press is
        /// not taken as a purchase.
        /// </summary>
        bool Ready;
        int AmmoToBuy;
        /// <summary>
        /// Added to AmmoToBuy on each Update while the stick stays pushed: 0 at first, then 1, then
        /// 10.
        /// </summary>
        int HoldSpeed;
        int HoldDirectionTimer;
        /// <summary>
        /// Number of Update calls the stick must be held after the first step before repeating
        /// starts at 1 per call.
        /// </summary>
        int HoldDirectionTime = 20;
        public ReloaderMenu()
            : base(new Vector2(640, 360), MenuType.Popup)
        {
            Name = "Buy Ammo";
            Description = "";
        }

        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);
            Ready = false;
            AmmoToBuy = 0;
        }

        /// <summary>
        /// Returns to whichever of Equip or ArmoryOptions is the current menu state. In any other
        /// state it only plays the sound and clears presses.
        /// </summary>
        public override void Select2()
        {
            base.Select2();
            if (MenuObjectManager.menuState == MenuObjectManager.MenuState.Equip)
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Equip, playerIndex);
            else if(MenuObjectManager.menuState == MenuObjectManager.MenuState.ArmoryOptions)
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.ArmoryOptions, playerIndex);
        }

        /// <summary>
        /// Sets the quantity to exactly what the weapon can still hold. For example AmmoMax 100 and
        /// Ammo 35 gives 65. It plays the popup select sound through the base Select1.
        /// </summary>
        public void Select3()
        {
            PlayerWeapon weapon = PlayerWeaponManager.playerWeapons[MenuObjectManager.CurrentWeaponIndex];
            base.Select1();
            AmmoToBuy = weapon.AmmoMax - weapon.Ammo;
        }

        /// <summary>
        /// Runs the hold-speed timer, adjusts the quantity from the stick, then handles B, X and A.
        /// B and X are checked on their own, but A only counts when X was not freshly pressed.
        /// </summary>
        public override void Update()
        {
            if (InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Released)
            {
                Ready = true;
            }
            if (Ready == true)
            {
                PlayerWeapon weapon = PlayerWeaponManager.playerWeapons[MenuObjectManager.CurrentWeaponIndex];

                // for keeping track of how long up or down has been pressed
                if (HoldDirectionTimer > 0)
                {
                    // Worked trace while the stick is held: for the first 20 calls HoldSpeed is 0,
                    // so nothing changes after the first +1. At 0, HoldSpeed becomes 1 for 60
                    // calls, then 10 with the timer left at 0.
                    HoldDirectionTimer--;
                    if (HoldDirectionTimer == 0)
                    {
                        switch (HoldSpeed)
                        {                                
                            case 0:
                                HoldSpeed = 1;
                                HoldDirectionTimer = 60;
                                break;
                            case 1:
                                HoldSpeed = 10;
                                break;
                        }
                    }
                }

                // can only increase the amount of ammo to buy by the maximum minus the current ammo amount
                if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y >= MenuObjectManager.StickThreshold)
                {
                    // The first Update past the threshold adds exactly 1, capped at the room left
                    // in the weapon, and starts the 20-call delay. Later Updates add HoldSpeed and
                    // clamp to that room.
                    if (InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y < MenuObjectManager.StickThreshold)
                    {
                        HoldDirectionTimer = HoldDirectionTime;
                        if (AmmoToBuy < weapon.AmmoMax - weapon.Ammo)
                            AmmoToBuy ++;
                    }
                    else
                    {
                        AmmoToBuy += HoldSpeed;
                        if (AmmoToBuy > weapon.AmmoMax - weapon.Ammo)
                            AmmoToBuy = weapon.AmmoMax - weapon.Ammo;
                    }
                }
                // can only decrease down to zero
                else if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y <= -MenuObjectManager.StickThreshold)
                {
                    // Mirrors the increase: the first push down subtracts 1 if above 0, and
                    // holding subtracts HoldSpeed, clamped at 0.
                    if (InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y > -MenuObjectManager.StickThreshold)
                    {
                        HoldDirectionTimer = HoldDirectionTime;
                        if (AmmoToBuy > 0)
                            AmmoToBuy --;
                    }
                    else
                    {
                        AmmoToBuy -= HoldSpeed;
                        if (AmmoToBuy < 0)
                            AmmoToBuy = 0;
                    }
                }
                else
                {
                    // Letting the stick return inside the threshold resets the speed-up, so the
                    // next push starts again with a single step.
                    HoldDirectionTimer = 0;
                    HoldSpeed = 0;
                }

                // Exit ( back out of menu option )
                if (InputManager.CheckJustPressed(playerIndex, Buttons.B))
                {
                    // B closes the purchase through Select2 without spending anything.
                    Select2();
                }
                // Maximize
                if (InputManager.CheckJustPressed(playerIndex, Buttons.X))
                {
                    Select3();
                }
                else if (AmmoToBuy > 0 
                    && InputManager.CheckJustPressed(playerIndex, Buttons.A))
                {
                    // The total price is AmmoCost × AmmoToBuy. For example a cost of 5 and 12
                    // rounds gives 60, so 50 credits is not enough and the notify popup opens
                    // instead.
                    if (PlayerHelicopterManager.Credits < weapon.AmmoCost * AmmoToBuy)
                    {
                        InputManager.NeutralizeControlState(); 
                        // As in the refueler, this popup is deactivated before the notify popup is
                        // initialized, so the shared popup flag ends up set. The notify popup is
                        // pointed back at the current Equip or ArmoryOptions state.
                        Deactivate();
                        MenuObjectManager.notifyAndGoPopupMenu.Initialize(playerIndex);
                        MenuObjectManager.notifyAndGoPopupMenu.Description = "Insufficient funds.";
                        if (MenuObjectManager.menuState == MenuObjectManager.MenuState.Equip)
                        {
                            MenuObjectManager.notifyAndGoPopupMenu.SetUp(MenuObjectManager.MenuState.Equip, false, null);
                        }
                        else if (MenuObjectManager.menuState == MenuObjectManager.MenuState.ArmoryOptions)
                        {
                            MenuObjectManager.notifyAndGoPopupMenu.SetUp(MenuObjectManager.MenuState.ArmoryOptions, false, null);
                        }
                    }
                    else
                    {
                        // Takes the full price from the credits, adds the rounds to the weapon,
                        // closes the popup, returns to the menu it came from and plays the select
                        // sound.
                        PlayerHelicopterManager.Credits -= weapon.AmmoCost * AmmoToBuy;
                        weapon.Ammo += AmmoToBuy;
                        Deactivate();
                        if (MenuObjectManager.menuState == MenuObjectManager.MenuState.Equip)
                            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Equip, playerIndex);
                        else if (MenuObjectManager.menuState == MenuObjectManager.MenuState.ArmoryOptions)
                            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.ArmoryOptions, playerIndex);
                        SoundManager.PlaySelect();
                    }
                } 
            }
        }
        
        /// <summary>
        /// Sets ShowAButton from the quantity before the base draw, so the A prompt appears only
        /// when there is something to buy. Centred info lines are then drawn at fixed vertical
        /// offsets from Position.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            PlayerWeapon weapon = PlayerWeaponManager.playerWeapons[MenuObjectManager.CurrentWeaponIndex];
            if (AmmoToBuy > 0)
            {
                ShowAButton = true;
            }
            else
            {
                ShowAButton = false;
            }
            base.Draw(spriteBatch);
            string text = "Current Ammo: " + weapon.Ammo.ToString() + "/" + weapon.AmmoMax.ToString();
            spriteBatch.DrawString(Font, text, Position + new Vector2(-0.5f * Font.MeasureString(text).X, -135f), Color.White);
            text = "Ammo Cost: " + weapon.AmmoCost.ToString();
            spriteBatch.DrawString(Font, text, Position + new Vector2(-0.5f * Font.MeasureString(text).X, -105f), Color.White);
            // Credits and total cost use the "N" format with the game's number format, which adds
            // group separators.
            text = "Credits: " + PlayerHelicopterManager.Credits.ToString("N", Game1.numberFormatInfo);
            spriteBatch.DrawString(Font, text, Position + new Vector2(-0.5f * Font.MeasureString(text).X, -45f), Color.White);
            text = "Ammo to Buy: " + AmmoToBuy.ToString();
            spriteBatch.DrawString(Font, text, Position + new Vector2(-0.5f * Font.MeasureString(text).X, 15f), Color.White);
            text = "Total Cost: " + (AmmoToBuy * weapon.AmmoCost).ToString("N", Game1.numberFormatInfo); 
            spriteBatch.DrawString(Font, text, Position + new Vector2(-0.5f * Font.MeasureString(text).X, 45f), Color.White);
            // The thumbstick icon is drawn on the same row as "Ammo to Buy" (15 pixels below
            // centre) to show how the quantity is changed.
            MenuObjectManager.DrawButton(spriteBatch,
                Buttons.LeftThumbstickDown,
                Position + new Vector2(-250f, 15f));
            MenuObjectManager.DrawButton(spriteBatch,
                Buttons.X,
                Position + new Vector2(-100f, 145f),
                FontManager.MenuPopupFont,
                "Max Ammo");
        }

    }

    #endregion
}
