/*
 * Drives the game's front end as a state machine held in _menuState. Update and Draw are called
 * each frame and both switch on the same state, so each screen has a paired update and draw
 * method. The flow runs from splash to press Start to the main menu, then to character select and
 * level select. The main menu also leads to the medal screen (HOWTO state) and the options screen
 * (CREDIT state), or sets Game.EXIT. Settings and progress live in static Game fields that the
 * screens read and write, such as PINDEX, MUSIC, CHAR, the unlock flags and the medals. When level
 * select reports ready, the menu stops its music, stores the level name in Game.LEVELFILE and
 * raises the public StartLevel flag.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kapow;
using Kapow.Kapow2D;
using Soldier.MenuThings;

#endregion

namespace Soldier
{
  /* Menu defines the game's front end: splash screen, press start screen,
  *  main menu, character select, level select, medals and options.
  *  
  *  Options:
  *    Controls
  *    Music On/Off
  *    Delete Save File
  */
  class Menu
  {
    //MENU ITEMS
    private Sprite _splashBG,
                    _menuBG,
                    _menuBG2,
                    _whiteFlash,
                    _gameLogo, 
                    _pressStart, 
                    _howto, 
                    _controls, 
                    _controlsmall, 
                    _charSel, 
                    _options, 
                    _music, 
                    _on, 
                    _off, 
                    _delSave, 
                    _yes, 
                    _no, 
                    _medalBG, 
                    _medals, 
                    _buySticker;
    
    /// <summary>
    /// Selects which update and draw pair runs each frame; the constructor may start it past the
    /// splash.
    /// </summary>
    private MenuState _menuState;
    /// <summary>
    /// The four main menu entries in cursor order; their indices match the cases of the Select
    /// switch in _updateMainMenu: 0 character select, 1 medals, 2 options, 3 exit.
    /// </summary>
    private List<Sprite> _mainMenuItems;
    
    /// <summary>
    /// _splashTimer runs for 5000 ms and times the splash fades; _flashTimer runs for 1000 ms and,
    /// while running, shows the white flash and blocks main menu input.
    /// </summary>
    private Timer _splashTimer, _flashTimer;
    /// <summary>
    /// Alpha for the splash image, raised during the first second and lowered after the fourth.
    /// </summary>
    private float _splashOpacity;
    private float _flashOpacity;
    
    /// <summary>
    /// Menu music cue, started on the first Update rather than in the constructor; it stays null if
    /// PlaySound returns nothing, so every use checks it first.
    /// </summary>
    private Cue _menuMusic;

    /// <summary>
    /// Lets Update start the menu music exactly once.
    /// </summary>
    private bool _firstTime = true;
    /// <summary>
    /// Raised once a level is chosen and never cleared in this class; whoever owns the menu reads
    /// it to leave the front end.
    /// </summary>
    public bool StartLevel;

    #region Progression Stuffs
    /// <summary>
    /// Cursor index on the main menu, 0 to 3; most screen transitions reset it to 0.
    /// </summary>
    int _currentSelection;

    //Medal Sprites
    Sprite[] _medalSprites;

    
    #endregion

    #region Options
    /// <summary>
    /// Set by whichever pad pressed Start, so the button mappings are bound once for that pad.
    /// </summary>
    bool _pressedStart;
    bool _musicSelected = true;
    /// <summary>
    /// Row on the options screen: 0 controls, 1 music, 2 delete save; it wraps at both ends.
    /// </summary>
    int _optionIndex;
    /// <summary>
    /// Character shown on the select screen: 0 ninja, 1 soldier, 2 helbeard; it is clamped, not
    /// wrapped.
    /// </summary>
    int _curChar;
    Sprite _ninja, _helbeard, _soldier, 
                _ninDesc, _helDesc1, _helDesc2, 
                _solDesc1, _solDesc2;
    
    /// <summary>
    /// Sub-views of the options page; while either is set, input goes only to it until Back or a
    /// choice closes it.
    /// </summary>
    bool _controlsSelected, _showControls;
    /// <summary>
    /// _onYes keeps its value between delete dialogs and starts false, so the first dialog
    /// highlights No.
    /// </summary>
    bool _confirmDelete, _onYes;
    #endregion

    #region Level Select
    /// <summary>
    /// Level select screen, built once in the constructor, which then sets its CurrentLevel.
    /// </summary>
    LevelSelect _levSelect;
    
    #endregion

    public Menu()
    {
      // The listener sits at the centre of a 1280x720 screen, 750 units in front; the bounds reach
      // half a screen past each edge, from -640 to 1920 across and -360 to 1080 down. Menu sounds
      // play at (640, 360, 0), straight ahead of the listener.
      AudioManager.Instance.AudioBounds = new Rectangle(-640, -360, 2560, 1440);
      AudioManager.Instance.AddWavebank("WaveBank", "Content/Sound/Wave Bank.xwb");
      AudioManager.Instance.AddSoundbank("MenuSounds", "Content/Sound/MenuSounds.xsb");
      AudioManager.Instance.AddSoundbank("Music Bank", "Content/Sound/Music Bank.xsb");
      AudioManager.Instance.ListenerPosition = new Vector3(640f, 360f, 750f);



      // The texture keys given here are the names the Sprite constructors below look up.
      Kapow.AssetManager.Instance.AddTexture("Content/Art/Menu Art/kab_splash", "splash_screen");
      Kapow.AssetManager.Instance.AddTexture("Content/Art/Menu Art/white", "white_flash");
      Kapow.AssetManager.Instance.AddTexture("Content/Art/Menu Art/controls_bg", "controls");
      Kapow.AssetManager.Instance.AddTexture("Content/Art/Menu Art/New/char_select", "char_select");
      Kapow.AssetManager.Instance.AddTexture("Content/Art/Menu Art/medal_bg", "medal_bg");
      Kapow.AssetManager.Instance.AddTexture("Content/Art/Menu Art/New/new_menu_sheet", "new_menu");
      // Sprite rectangles are source regions on their sheet; the full-screen backgrounds take the
      // top-left 1280x720 of new_menu.
      _buySticker = new Sprite("new_menu", new Rectangle(1700, 609, 268, 227));
      _buySticker.Center();
      _medalBG = new Sprite("medal_bg");
      _medals = new Sprite("new_menu", new Rectangle(1289, 407, 395, 100));
      _medals.Center();
      _whiteFlash = new Sprite("white_flash", new Rectangle(0,0,1280,720));
      _whiteFlash.Position = new Vector2(0f, 0f);

      _splashBG = new Sprite("splash_screen", new Rectangle(0, 0, 1280, 720));
      _splashBG.Position = new Vector2(0f, 0f);

      _menuBG = new Sprite("new_menu", new Rectangle(0, 0, 1280, 720));
      _menuBG.Position = new Vector2(0f, 0f);
      // _menuBG2 uses the same region as _menuBG; it is the backdrop for character select and
      // options, while _menuBG serves the start and main screens.
      _menuBG2 = new Sprite("new_menu", new Rectangle(0, 0, 1280, 720));
      _menuBG2.Position = new Vector2(0f, 0f);
      _gameLogo = new Sprite("new_menu", new Rectangle(0, 722, 521, 511));
      _pressStart = new Sprite("new_menu", new Rectangle(1371, 863, 466, 77)); 
      _pressStart.Center();
      
      _charSel = new Sprite("new_menu", new Rectangle(841, 727, 835, 99));
      _charSel.Center();
      _options = new Sprite("new_menu", new Rectangle(1282, 600, 405, 106));
      _options.Center();
      _music = new Sprite("new_menu", new Rectangle(1606,162, 240, 77));
      _music.Center();
      _on = new Sprite("new_menu", new Rectangle(1796, 422, 88, 55));
      _on.Center();
      _off = new Sprite("new_menu", new Rectangle(1685, 421, 112, 56));
      _off.Center();
      _delSave = new Sprite("new_menu", new Rectangle(1289, 323, 524, 77));
      _delSave.Center();
      _yes = new Sprite("new_menu", new Rectangle(1604, 99, 114, 56));
      _yes.Center();
      _no = new Sprite("new_menu", new Rectangle(1718, 99, 87, 54));
      _no.Center();

      _controls = new Sprite("new_menu", new Rectangle(1285, 505, 487, 99));

      _controlsmall = new Sprite("new_menu", new Rectangle(1470, 0, 390, 80));


      // The order added here is both the on-screen order and the cursor order.
      _mainMenuItems = new List<Sprite>();
      _mainMenuItems.Add(new Sprite("new_menu", new Rectangle(1286, 1, 186, 79)));
      _mainMenuItems.Add(new Sprite("new_menu", new Rectangle(1287, 82, 316, 80)));
      _mainMenuItems.Add(new Sprite("new_menu", new Rectangle(1284, 163, 320, 79)));
      _mainMenuItems.Add(new Sprite("new_menu", new Rectangle(1283, 243, 178, 76)));
      
      // Each character has a portrait and a description; soldier and helbeard also have a second
      // description, shown while they are locked.
      _ninja = new Sprite("char_select", new Rectangle(40, 35, 410, 520));
      _ninDesc = new Sprite("char_select", new Rectangle(522, 53, 617, 517));

      _soldier = new Sprite("char_select", new Rectangle(40, 600, 410, 520));
      _solDesc1 = new Sprite("char_select", new Rectangle(522, 615, 617, 517));
      _solDesc2 = new Sprite("char_select", new Rectangle(1168, 615, 617, 517));

      _helbeard = new Sprite("char_select", new Rectangle(10, 1185, 450, 520));
      _helDesc1 = new Sprite("char_select", new Rectangle(522, 1214, 617, 517));
      _helDesc2 = new Sprite("char_select", new Rectangle(1168, 1214, 617, 517));

      // The flash starts fully white, so the first main menu visit fades in from white.
      _flashOpacity = 1f;

      // SPLASH is the default and the checks below can replace it; the splash timer starts
      // whichever state wins.
      _menuState = MenuState.SPLASH;
      _splashTimer = new Timer("");
      _splashTimer.RunTime = 5000f;
      _splashTimer.Start();

      _flashTimer = new Timer("");
      _flashTimer.RunTime = 1000f;

      // Once the splash has been shown (flagged in _updateSplash), later menus open straight at
      // MAIN.
      if (Game.SHOWNSPLASH)
        _menuState = MenuState.MAIN;
      else
        _menuState = MenuState.SPLASH;

      // SKIPMENU overrides both and opens at level select; it is cleared so that it applies to one
      // menu only.
      if (Game.SKIPMENU)
        _menuState = MenuState.SELECTLEVEL;
      Game.SKIPMENU = false;
      _levSelect = new LevelSelect();

      #region Progression Stuffs
      AssetManager.Instance.AddTexture("Content/Art/Menu Art/medal_sheet", "medal_sheet");
      // The medal sheet is a 6x2 grid of 180x180 cells stored row by row: x=2, y=1 gives index 8
      // and source (360, 180). _drawMedal uses the same indexing with Game.MEDAL_GOT.
      _medalSprites = new Sprite[12];
      for (int y = 0; y < 2; y++)
        for (int x = 0; x < 6; x++)
        {
          _medalSprites[x + y * 6] = new Sprite("medal_sheet", new Rectangle(x * 180, y*180, 180, 180));
          _medalSprites[x + y * 6].Center();
        }
      #endregion

      // With INCLEVEL the cursor moves one past the last played level, capped at 12: CURRENT_LEVEL
      // 12 gives 13, which becomes 12. INCLEVEL is then cleared so the advance happens only once.
      if (Game.INCLEVEL)
      {
        _levSelect.CurrentLevel = Game.CURRENT_LEVEL + 1;
      }
      else
      {
        _levSelect.CurrentLevel = Game.CURRENT_LEVEL;
      }
      if (_levSelect.CurrentLevel > 12)
      {
        _levSelect.CurrentLevel = 12;
      }
      Game.INCLEVEL = false;

    }
    /// <summary>
    /// Music start and the on/off sync run first on every frame, whatever the state; then the
    /// current state's update runs.
    /// </summary>
    public void Update(float gameTime)
    {
      if (_firstTime)
      {
        _firstTime = false;
        _menuMusic = AudioManager.Instance.PlaySound("Music Bank", "mainmenu");
      }
      // Game.MUSIC is toggled on the options screen; pausing rather than stopping lets the cue
      // resume where it left off.
      if (_menuMusic != null)
      {
        if (!Game.MUSIC && _menuMusic.IsPlaying)
          _menuMusic.Pause();
        else if (Game.MUSIC && _menuMusic.IsPaused)
          _menuMusic.Resume();
      }

      switch (_menuState)
      {
        case MenuState.SPLASH:
          {
            _updateSplash(gameTime);
            break;
          }
        case MenuState.START:
          {
            _updateStart();
            break;
          }
        case MenuState.MAIN:
          {
            _updateMainMenu(gameTime);
            break;
          }
        case MenuState.CHARSELECT:
          {
            _updateCharSelect(gameTime);
            break;
          }
        case MenuState.SELECTLEVEL:
          {
            #region Level Select

            // Back is checked after level select's own update, so in one frame the menu can both
            // switch to MAIN and, if Ready, start the level.
            _levSelect.Update(gameTime);
            if (InputManager.Instance.CheckButtonState("Back", Game.PINDEX) == eKeyState.Pressed)
            {
              _menuState = MenuState.MAIN;
            }
            if (_levSelect.Ready)
            {
              
              // The music stops at once, before the level takes over.
              if (_menuMusic != null)
              {
                if (_menuMusic.IsPlaying)
                  _menuMusic.Stop(AudioStopOptions.Immediate);
              }
              // Game.LEVELFILE receives the chosen level's name, and StartLevel stays set from
              // here on.
              Game.LEVELFILE = _levSelect.LevelName;
              StartLevel = true;
              
            }
            #endregion

            break;
          }
        // The HOWTO state runs the medal screen and the CREDIT state runs the options screen.
        case MenuState.HOWTO:
          {
            _updateMedal();
            break;
          }
        case MenuState.CREDIT:
          {
            _updateOption();
            break;
          }
      }

    }
    /// <summary>
    /// Flags the splash as shown, fades it in and out, and moves to START when the 5000 ms timer
    /// expires or Select is pressed.
    /// </summary>
    public void _updateSplash(float gameTime)
    {
      Game.SHOWNSPLASH = true;
      _splashTimer.Update(gameTime);
      if (_splashTimer.Expired)
      {
        _menuState = MenuState.START;
      }
      

      // Opacity changes by 1 a second whatever the frame time: a 16 ms frame changes it by 0.016.
      // Opacity is never clamped to the 0 to 1 range here.
      if (_splashTimer.ElapsedTime < 1000f)
        _splashOpacity += gameTime / 1000f;
      if (_splashTimer.ElapsedTime > 4000f)
        _splashOpacity -= gameTime / 1000f;

      //for skipping
      if (InputManager.Instance.CheckButtonState("Select", Game.PINDEX) == eKeyState.Pressed)
      {
        // Skipping sets the flash to full opacity for the later main menu fade and resets the
        // cursor.
        _flashOpacity = 1f;
        _menuState = MenuState.START;
        _currentSelection = 0;
      }
    }
    /// <summary>
    /// Float Color channels are clamped to the 0 to 1 range, so 255f gives full white and only the
    /// alpha follows _splashOpacity.
    /// </summary>
    public void _drawSplash(SpriteBatch spriteBatch)
    {
      _splashBG.Tint = new Color(255f, 255f, 255f, _splashOpacity);
      _splashBG.Draw(spriteBatch, Vector2.Zero);
    }
    /// <summary>
    /// Loads game data on the first visit, plays the white fade-in, and handles buy, cursor moves
    /// and selection once the fade is over. Only one of Down, Up or Select is acted on per frame.
    /// </summary>
    public void _updateMainMenu(float gameTime)
    {
      if (!Game.LOADED)
      {
        Game.Load();
      }

      // Starts the flash when it is neither running nor finished; the start screen may already
      // have started it.
      if (!_flashTimer.Running && !_flashTimer.Expired)
      {
        _flashTimer.Start();
      }
      _flashTimer.Update(gameTime);
      if (_flashTimer.Running)
      {
        // Opacity falls by 1/256 a millisecond (0.0625 in a 16 ms frame). Once it reaches zero
        // the timer is stopped early, which ends the flash and unlocks input.
        if (_flashOpacity > 0)
          _flashOpacity -= gameTime / 256f;
        else
          _flashTimer.Stop();
      }
      //take care of key input
      if (!_flashTimer.Running)
      {
        //buy option
        if(Game.TRIAL && InputManager.Instance.CheckButtonState("Buy", Game.PINDEX) == eKeyState.Pressed)
        {
          // Returning here means no cursor move or selection happens in the same frame.
          Game.ShowMarket();
            return;
        }
        //for the other controls
        if (InputManager.Instance.CheckButtonState("Down", Game.PINDEX) == eKeyState.Pressed
          || InputManager.Instance.CheckButtonState("DDrop", Game.PINDEX) == eKeyState.Pressed)
        {//on key down (or dpad down) move menu cursor
          // Wraps: from the last entry (3) the cursor goes back to 0.
          if (_currentSelection < _mainMenuItems.Count - 1)
            _currentSelection++;
          else if (_currentSelection < _mainMenuItems.Count)
            _currentSelection = 0;
          AudioManager.Instance.PlaySound("MenuSounds", "menu_change_item", new Vector3(640, 360, 0));
        }
        else if (InputManager.Instance.CheckButtonState("Up", Game.PINDEX) == eKeyState.Pressed
          || InputManager.Instance.CheckButtonState("DUp", Game.PINDEX) == eKeyState.Pressed)
        {//on key up (or dpad up) move menu cursor
          // Wraps: from 0 the cursor goes to the last entry, 3.
          if (_currentSelection > 0)
            _currentSelection--;
          else if (_currentSelection <= 0)
            _currentSelection = _mainMenuItems.Count - 1;
          AudioManager.Instance.PlaySound("MenuSounds", "menu_change_item", new Vector3(640, 360, 0));
        }


        else if (InputManager.Instance.CheckButtonState("Select", Game.PINDEX) == eKeyState.Pressed)
        {
          // Character select re-arms the flash here because the way back to MAIN, through Back in
          // level select, does not; the medal and options screens re-arm it in their own Back
          // handlers. The cursor is reset to 0 for every choice, including exit.
          switch (_currentSelection)
          {
            case 0:
              _menuState = MenuState.CHARSELECT;
              _currentSelection = 0;
              _flashOpacity = 1f;
              _flashTimer.Reset();
              break;
            case 1:
              _menuState = MenuState.HOWTO;
              break;
            case 2:
              _menuState = MenuState.CREDIT;
              break;
            case 3:
              Game.EXIT = true;
              break;
          }
          _currentSelection = 0;
          AudioManager.Instance.PlaySound("MenuSounds", "menu_confirm", new Vector3(640, 360, 0));
        }
      }
    }
    /// <summary>
    /// Tints the entry under the cursor red and draws the entries 100 px apart from y=200, so entry
    /// 3 sits at y=500. The fading white flash is drawn on top while it runs.
    /// </summary>
    public void _drawMainMenu(SpriteBatch spriteBatch)
    {
      _menuBG.Draw(spriteBatch, Vector2.Zero);
      _gameLogo.Draw(spriteBatch, new Vector2(145, 99));


      for (int i = 0; i < _mainMenuItems.Count; i++)
      {
        if (_currentSelection == i)
          _mainMenuItems[i].Tint = new Color(255, 100, 100);
        else
          _mainMenuItems[i].Tint = Color.White;
        
        _mainMenuItems[i].Draw(spriteBatch, new Vector2(750, 200 + 100 * i));
      }
      // The buy sticker shows only in trial mode, matching the Buy button check in
      // _updateMainMenu.
      if (Game.TRIAL)
      {
          _buySticker.Draw(spriteBatch, new Vector2(1080, 180));
      }
      if (_flashTimer.Running)
      {
        _whiteFlash.Tint = new Color(255f, 255f, 255f, _flashOpacity);
        _whiteFlash.Draw(spriteBatch, Vector2.Zero);
      }

    }
    /// <summary>
    /// The medal screen listens only for Back, which returns to MAIN with the cursor at 0 and the
    /// flash re-armed.
    /// </summary>
    public void _updateMedal()
    {
      if (InputManager.Instance.CheckButtonState("Back", Game.PINDEX) == eKeyState.Pressed)
      {
        _currentSelection = 0;
        _menuState = MenuState.MAIN;
        _flashTimer.Reset();
        _flashOpacity = 1f;
      }

    }
    /// <summary>
    /// Draws only the medals earned in Game.MEDAL_GOT, in a 6x2 grid 180 px apart across. Rows are
    /// 239 px apart, so row 0 is at y=263 and row 1 at y=502; for example, index 8 is drawn at
    /// (552, 502).
    /// </summary>
    public void _drawMedal(SpriteBatch spriteBatch)
    {//640x360 center

      _medalBG.Draw(spriteBatch, Vector2.Zero);
      _medals.Draw(spriteBatch, new Vector2(640, 125));

      for (int i = 0; i < 2; i++)
      {
        for (int j = 0; j < 6; j++)
        {
          if (Game.MEDAL_GOT[j + i * 6])
          {
            _medalSprites[j + i * 6].Draw(spriteBatch, new Vector2(192 + j * 180, 263 + i * 14 + i * 225));
          }
        }
      }
     
    }
    /// <summary>
    /// Input goes first to the controls view, then to the delete dialog, then to the option list.
    /// Back in a sub-view closes only that view; Back in the list returns to MAIN.
    /// </summary>
    public void _updateOption()
    {
      if (_showControls)
      {
        if (InputManager.Instance.CheckButtonState("Back", Game.PINDEX) == eKeyState.Pressed)
        {
          _showControls = false;
        }
      }
      else if(_confirmDelete)
      {
        if (InputManager.Instance.CheckButtonState("Back", Game.PINDEX) == eKeyState.Pressed)
        {
          _confirmDelete = false;
        }
        // Left and Right both flip between Yes and No, since there are only two choices.
        if (InputManager.Instance.CheckButtonState("Left", Game.PINDEX) == eKeyState.Pressed
          || InputManager.Instance.CheckButtonState("DLeft", Game.PINDEX) == eKeyState.Pressed)
        {
          if (_onYes)
            _onYes = false;
          else
            _onYes = true;
        }
        if (InputManager.Instance.CheckButtonState("Right", Game.PINDEX) == eKeyState.Pressed
          || InputManager.Instance.CheckButtonState("DRight", Game.PINDEX) == eKeyState.Pressed)
        {
          if (_onYes)
            _onYes = false;
          else
            _onYes = true;
        }
        // Confirming Yes wipes the save through Game.Delete and moves the level select cursor back
        // to 0; either answer closes the dialog.
        if (InputManager.Instance.CheckButtonState("Select", Game.PINDEX) == eKeyState.Pressed)
        {
          if (_onYes)
          {
            Game.Delete();
            _levSelect.CurrentLevel = 0;
          }
          _confirmDelete = false;
        }
      }
      else
      {
        // The highlighted row handles its press before Up and Down move the cursor, so a press
        // acts on the row that was shown as selected.
        if (_optionIndex == 1)
        {
          if (InputManager.Instance.CheckButtonState("Left", Game.PINDEX) == eKeyState.Pressed
            || InputManager.Instance.CheckButtonState("DLeft", Game.PINDEX) == eKeyState.Pressed)
          {
            // Either direction flips Game.MUSIC; Update pauses or resumes the music to match on
            // the next frame.
            if (Game.MUSIC)
              Game.MUSIC = false;
            else
              Game.MUSIC = true;
          }
          if (InputManager.Instance.CheckButtonState("Right", Game.PINDEX) == eKeyState.Pressed
            || InputManager.Instance.CheckButtonState("DRight", Game.PINDEX) == eKeyState.Pressed)
          {
            if (Game.MUSIC)
              Game.MUSIC = false;
            else
              Game.MUSIC = true;
          }
        }
        else if (_optionIndex == 0)
        {
          if (InputManager.Instance.CheckButtonState("Select", Game.PINDEX) == eKeyState.Pressed)
          {
            _showControls = true;
          }
        }
        else
        {
          if (InputManager.Instance.CheckButtonState("Select", Game.PINDEX) == eKeyState.Pressed)
          {
            _confirmDelete = true;
          }
        }

        // Up from row 0 wraps to 2, and Down from row 2 wraps to 0.
        if (InputManager.Instance.CheckButtonState("Up", Game.PINDEX) == eKeyState.Pressed
          || InputManager.Instance.CheckButtonState("DUp", Game.PINDEX) == eKeyState.Pressed)
        {
          if (_optionIndex > 0)
            _optionIndex--;
          else
            _optionIndex = 2;
        }
        if (InputManager.Instance.CheckButtonState("Down", Game.PINDEX) == eKeyState.Pressed
          || InputManager.Instance.CheckButtonState("DDrop", Game.PINDEX) == eKeyState.Pressed)
        {
          if (_optionIndex < 2)
            _optionIndex++;
          else
            _optionIndex = 0;
        }
        if (InputManager.Instance.CheckButtonState("Back", Game.PINDEX) == eKeyState.Pressed)
        {
          _currentSelection = 0;
          _menuState = MenuState.MAIN;
          _flashTimer.Reset();
          _flashOpacity = 1f;
        }
      }
    }
    /// <summary>
    /// The controls view draws Game.LOADSCREEN over the page; the delete dialog and the option list
    /// tint the active choice red.
    /// </summary>
    public void _drawOption(SpriteBatch spriteBatch)
    {
      _menuBG2.Draw(spriteBatch, Vector2.Zero);
      _options.Draw(spriteBatch, new Vector2(640, 125)); 
      if (_showControls)
      {
        
        Game.LOADSCREEN.Draw(spriteBatch, Vector2.Zero);
        
      }
      else if (_confirmDelete)
      {
        if (_onYes)
        {
          _yes.Tint = new Color(255, 100, 100);
          _no.Tint = Color.White;
        }
        else
        {
          _yes.Tint = Color.White;
          _no.Tint = new Color(255, 100, 100);
        }

        _delSave.Tint = Color.White;
        _delSave.Draw(spriteBatch, new Vector2(650, 330));
        
        _yes.Draw(spriteBatch, new Vector2(560, 430));
        _no.Draw(spriteBatch, new Vector2(730, 425));
      }

      else
      {
        // On or Off is highlighted from the current Game.MUSIC value, whichever row the cursor is
        // on.
        if (Game.MUSIC)
        {
          _on.Tint = new Color(255, 100, 100);
          _off.Tint = Color.White;
        }
        else
        {
          _on.Tint = Color.White;
          _off.Tint = new Color(255, 100, 100);
        }

        if (_optionIndex == 0)
        {
          _controlsmall.Tint = new Color(255, 100, 100);
          _delSave.Tint = Color.White;
          _music.Tint = Color.White;
        }
        else if (_optionIndex == 1)
        {
          _music.Tint = new Color(255, 100, 100);
          _controlsmall.Tint = Color.White;
          _delSave.Tint = Color.White;
        }
        else
        {
          _music.Tint = Color.White;
          _delSave.Tint = new Color(255, 100, 100);
          _controlsmall.Tint = Color.White;
        }
        _controlsmall.Draw(spriteBatch, new Vector2(325, 240));
        _music.Draw(spriteBatch, new Vector2(450, 380));
        _delSave.Draw(spriteBatch, new Vector2(595, 473));
        _on.Draw(spriteBatch, new Vector2(645, 375));
        _off.Draw(spriteBatch, new Vector2(775, 375));
        
      }
    }
    /// <summary>
    /// Polls Start on the pad at Game.PINDEX, then on pads Two, Three and Four, and stops at the
    /// first one pressed. That pad's branch sets Game.PINDEX, moves to MAIN and starts the main
    /// menu flash.
    /// </summary>
    public void _updateStart()
    {
      GamePadState gps;
      GamePadButtons gpb;

      gps = GamePad.GetState(Game.PINDEX);
      gpb = gps.Buttons;

      if (gpb.Start == ButtonState.Pressed)
      {
        Game.PINDEX = PlayerIndex.One;
        _menuState = MenuState.MAIN;
        _flashTimer.Start();
        _pressedStart = true;
      }
      else
      {
        gps = GamePad.GetState(PlayerIndex.Two);
        gpb = gps.Buttons;
        if (gpb.Start == ButtonState.Pressed)
        {
          Game.PINDEX = PlayerIndex.Two;
          _menuState = MenuState.MAIN;
          _flashTimer.Start();
          _pressedStart = true;
        }
        else
        {
          gps = GamePad.GetState(PlayerIndex.Three);
          gpb = gps.Buttons;
          if (gpb.Start == ButtonState.Pressed)
          {
            Game.PINDEX = PlayerIndex.Three;
            _menuState = MenuState.MAIN;
            _flashTimer.Start();
            _pressedStart = true;
          }
          else
          {
            gps = GamePad.GetState(PlayerIndex.Four);
            gpb = gps.Buttons;
            if (gpb.Start == ButtonState.Pressed)
            {
              Game.PINDEX = PlayerIndex.Four;
              _menuState = MenuState.MAIN;
              _flashTimer.Start();
              _pressedStart = true;
            }
          }
        }
      }
      
      // Binds menu actions to the chosen pad once: the thumbstick and the D-pad both move (DDrop
      // is D-pad down), A selects, B goes back and X buys. Every menu check in this class passes
      // Game.PINDEX, so only this pad drives the menu.
      if (_pressedStart)
      {
        _pressedStart = false;
        InputManager.Instance.AssignGamePadButton("Left", Buttons.LeftThumbstickLeft, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Right", Buttons.LeftThumbstickRight, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Down", Buttons.LeftThumbstickDown, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Up", Buttons.LeftThumbstickUp, Game.PINDEX);

            InputManager.Instance.AssignGamePadButton("DLeft", Buttons.DPadLeft, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("DRight", Buttons.DPadRight, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("DDrop", Buttons.DPadDown, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("DUp", Buttons.DPadUp, Game.PINDEX);

            InputManager.Instance.AssignGamePadButton("Select", Buttons.A, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Back", Buttons.B, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Buy", Buttons.X, Game.PINDEX);
        
      }

    }
    /// <summary>
    /// Draws the start screen with the logo placed higher than on the main menu, plus the flash
    /// that _updateStart began.
    /// </summary>
    public void _drawStart(SpriteBatch spriteBatch)
    {
      _menuBG.Draw(spriteBatch, Vector2.Zero);
      _gameLogo.Draw(spriteBatch, new Vector2(365, 40));
      _pressStart.Draw(spriteBatch, new Vector2(640, 600));
      if (_flashTimer.Running)
      {
        _whiteFlash.Tint = new Color(255f, 255f, 255f, _flashOpacity);
        _whiteFlash.Draw(spriteBatch, Vector2.Zero);
      }
    }
    /// <summary>
    /// Moves between the three characters without wrapping. Select always accepts Ninja, and
    /// accepts Soldier or Helbeard only when Game.SOLDIER or Game.HELBEARD unlocks them. The
    /// confirm sound plays even when a locked choice is refused.
    /// </summary>
    public void _updateCharSelect(float gameTime)
    {
      if (InputManager.Instance.CheckButtonState("Left", Game.PINDEX) == eKeyState.Pressed
        || InputManager.Instance.CheckButtonState("DLeft", Game.PINDEX) == eKeyState.Pressed)
      {
        if (_curChar > 0)
          _curChar--;
        AudioManager.Instance.PlaySound("MenuSounds", "menu_change_item", new Vector3(640, 360, 0));
        
      }
      else if (InputManager.Instance.CheckButtonState("Right", Game.PINDEX) == eKeyState.Pressed
        || InputManager.Instance.CheckButtonState("DRight", Game.PINDEX) == eKeyState.Pressed)
      {
        if (_curChar < 2)
          _curChar++;
        AudioManager.Instance.PlaySound("MenuSounds", "menu_change_item", new Vector3(640, 360, 0));
        
      }
      else if (InputManager.Instance.CheckButtonState("Select", Game.PINDEX) == eKeyState.Pressed)
      {
        if (_curChar == 0)
        {
          Game.CHAR = "Ninja";
          _menuState = MenuState.SELECTLEVEL;
        }
        else if (_curChar == 1 && Game.SOLDIER)
        {
          Game.CHAR = "Soldier";
          _menuState = MenuState.SELECTLEVEL;
        }
        else if (_curChar == 2 && Game.HELBEARD)
        {
          Game.CHAR = "Helbeard";
          _menuState = MenuState.SELECTLEVEL;
        }
        AudioManager.Instance.PlaySound("MenuSounds", "menu_confirm", new Vector3(640, 360, 0));
      }
    }
    /// <summary>
    /// Locked characters are drawn in a black tint, as a silhouette, beside their second
    /// description; unlocked ones are drawn in full colour beside the first description.
    /// </summary>
    public void _drawCharSelect(SpriteBatch spriteBatch)
    {
      _menuBG2.Draw(spriteBatch, Vector2.Zero);
      _charSel.Draw(spriteBatch, new Vector2(640, 125));

      if (_curChar == 0)
      {
        _ninja.Draw(spriteBatch, new Vector2(100, 200));
        _ninDesc.Draw(spriteBatch, new Vector2(570, 170));
      }
      else if (_curChar == 1)
      {
        if (!Game.SOLDIER)
        {
          _soldier.Tint = new Color(0, 0, 0, 255);
          _solDesc2.Draw(spriteBatch, new Vector2(570, 170));
        }
        else
        {
          _soldier.Tint = new Color(255, 255, 255, 255);
          _solDesc1.Draw(spriteBatch, new Vector2(570, 170));
        }

        _soldier.Draw(spriteBatch, new Vector2(100, 200));
      }
      else
      {
        if(!Game.HELBEARD)
        {
          _helbeard.Tint = new Color(0, 0, 0, 255);
          _helDesc2.Draw(spriteBatch, new Vector2(570, 170));
        }
        else
        {
          _helbeard.Tint = new Color(255, 255, 255, 255);          _helDesc1.Draw(spriteBatch, new Vector2(570, 170));
        }
          _helbeard.Draw(spriteBatch, new Vector2(100, 200));
          
      }
    }
    /// <summary>
    /// Wraps the current state's draw method in a single Begin and End pair; SELECTLEVEL hands the
    /// batch to the level select.
    /// </summary>
    public void Draw(SpriteBatch _sb)
    {
      _sb.Begin();
      switch (_menuState)
      {
        case MenuState.SPLASH:
          {
            _drawSplash(_sb);
            break;
          }
        case MenuState.START:
          {
            _drawStart(_sb);
            break;
          }
        case MenuState.MAIN:
          {
            _drawMainMenu(_sb);
            break;
          }
        case MenuState.SELECTLEVEL:
          {
            _levSelect.Draw(_sb);
            break;
          }
        case MenuState.HOWTO:
          {
            _drawMedal(_sb);
            break;
          }
        case MenuState.CREDIT:
          {
            _drawOption(_sb);
            break;
          }
        case MenuState.CHARSELECT:
          {
            _drawCharSelect(_sb);
            break;
          }
      }
      _sb.End();
    }
  }
}
