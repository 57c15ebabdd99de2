/*
 * Runs the options screen with sound and music toggles. Start wires both buttons and sets the
 * labels from Main's stored flags. Each handler flips its flag, updates the label and saves
 * immediately. Turning music off stops playback at once, and turning it on starts the "music"
 * track, while the sound toggle only changes the flag.
 */
using UnityEngine;

public class OptionMenu : MonoBehaviour {

    public tk2dButton soundButton;

    public tk2dButton musicBitton;

    public EasyFontTextMesh soundtxt;

    public EasyFontTextMesh musictxt;

	void Start ()
    {
        soundButton.ButtonPressedEvent += OnSound;
        musicBitton.ButtonPressedEvent += OnMusic;
        if (Main.GetSingle().isMusicOn)
        {
            musictxt.Text = "Music:On";
        }
        else
        {
            musictxt.Text = "Music:Off";
        }
        if (Main.GetSingle().isSoundOn)
        {
            soundtxt.Text = "Sound:On";
        }
        else
        {
            soundtxt.Text = "Sound:Off";
        }
    }


    private void OnSound(tk2dButton evt)
    {
        if (Main.GetSingle().isSoundOn)
        {
            Main.GetSingle().isSoundOn = false;
            soundtxt.Text = "Sound:Off";
        }
        else
        {
            Main.GetSingle().isSoundOn = true;
            soundtxt.Text = "Sound:On";
        }
        // Saving on every toggle keeps the choice without a separate confirm step.
        Main.GetSingle().Save();
    }


    private void OnMusic(tk2dButton evt)
    {
        if (Main.GetSingle().isMusicOn)
        {
            Main.GetSingle().isMusicOn = false;
            musictxt.Text = "Music:Off";
            AudioController.StopMusic();
        }
        else
        {
            Main.GetSingle().isMusicOn = true;
            Main.GetSingle().PlayMyMusic("music", 1f);
            musictxt.Text = "Music:On";
        }
        Main.GetSingle().Save();
    }
}
