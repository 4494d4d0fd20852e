/*
 * Builds the animated settings popup: a dimming layer, a window, a title, a first-action button,
 * an exit button, music and sound toggles and, for an "about" first action, a login button. Every
 * element except the dimmer goes into objects, and its full size and position are copied into two
 * parallel lists. Scale uses those lists to draw each element at a fraction of its full size
 * around the camera. Two named fixed-update callbacks drive the animation, growing the popup on
 * open and shrinking it in Destroy. Destroy swaps one callback for the other and destroys the
 * elements once the scale factor reaches 0.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class OptionsMenu
{

    /// <summary>
    /// Set by each constructor run and cleared in Destroy, so it refers to the most recently opened
    /// menu.
    /// </summary>
    public static OptionsMenu instance;
    List<GUIObject> objects;
    List<Vector2> sizes;
    List<Vector2> positions;
    Actions.VoidVoid onEnd;
    GUIObject black;
    /// <summary>
    /// Scale factor for the open and close animation, where 0 is collapsed and 1 is full size. The
    /// opening callback keeps adding to it after it reaches 1, so it can exceed 1 until Destroy
    /// clamps it.
    /// </summary>
    float allSize;

    /// <summary>
    /// Created only for an "about" first action; the button handlers and OnFacebookLogin check it
    /// for null, and Destroy clears it.
    /// </summary>
    GUIText facebookText;

    public OptionsMenu(string firstAction, string secondAction, Actions.VoidVoid onFirstAction = null, Actions.VoidVoid _onEnd = null, float deltaLayer = 0f, bool isShort = false, bool isInGame = true)
    {
        objects = new List<GUIObject>();
        sizes = new List<Vector2>();
        positions = new List<Vector2>();
        instance = this;
        onEnd = _onEnd;

        new SlideController(0, 0, SlideController.Mode.ReadOnly);
        // Covers the whole camera view and starts fully transparent. It is kept out of objects so
        // Scale never shrinks it; only its alpha changes.
        black = new GUIImageAlpha("Textures/Black", -1.1f - deltaLayer, new Vector2(0f, 0f) + CameraController.cameraPosition, new Vector2(CameraController.widthInMeters, CameraController.heightInMeters));
        black.color = new Color(1, 1, 1, 0);
        black.isClickable = true;

        objects.Add(new GUIImage("Textures/Interface/Options/Window", -1f - deltaLayer, new Vector2(0f, 0f), new Vector2(-1, -1)));
        GUIText title = new GUIText("Settings", -0.4f - deltaLayer, new Vector2(0f, 8.7f), new Vector2(0.4f, 0.4f), GUIText.FontName.Font5, false, TextAnchor.MiddleCenter);
        objects.Add(title);

        // A first action starting with "about", in any letter case, gets the green button and the
        // login button; any other text gets the red button.
        string buttonTexture = firstAction.ToLower().StartsWith("about") ? "Textures/Interface/Buttons/GreenButton" : "Textures/Interface/Buttons/RedButton";
        string pushedTexture = firstAction.ToLower().StartsWith("about") ? "Textures/Interface/Buttons/GreenButtonPushed" : "Textures/Interface/Buttons/RedButtonPushed";

        GUIText firstActionText = new GUIText(firstAction, -0.4f - deltaLayer, new Vector2(0f, -1f), new Vector2(0.4f, 0.4f), GUIText.FontName.Font5, false, TextAnchor.MiddleCenter);
        firstActionText.textColor = new Color(0, 0, 0);
        objects.Add(firstActionText);
        GUIButton firstActionButton = new GUIButton(buttonTexture, -0.6f - deltaLayer, new Vector2(0f, -1f), new Vector2(-1, -1), true);
        // Pressing moves the label 0.2 down. Release puts it back at its fixed spot plus the
        // camera position instead of undoing the offset, so repeated presses don't make it drift.
        firstActionButton.OnButtonDown = delegate () {
            firstActionText.positionInMeters += new Vector2(0, -0.2f);
            firstActionButton.textureName = pushedTexture;
        };
        firstActionButton.OnButtonUp = delegate () {
            firstActionText.positionInMeters = new Vector2(0f, -1f) + CameraController.cameraPosition;
            firstActionButton.textureName = buttonTexture;
        };
        firstActionButton.OnClick = delegate () {
            onFirstAction();
        };

        // Subscribed for every variant, which lets Destroy unsubscribe without checking the
        // variant.
        FacebookController.instance.LoginEvent += OnFacebookLogin;

        if (firstAction.ToLower().StartsWith("about"))
        {
            if (facebookText == null)
            {
                facebookText = new GUIText(FacebookController.instance.IsLoggedIn() ? "Logout" : "Login", -0.4f - deltaLayer, new Vector2(1f, 4.3f), new Vector2(0.3f, 0.3f), GUIText.FontName.Font5, false, TextAnchor.MiddleCenter);
                facebookText.textColor = new Color(1, 1, 1);
                objects.Add(facebookText);
            }
            GUIButton facebook = new GUIButton("Textures/Interface/Buttons/FBButton", -0.6f - deltaLayer, new Vector2(0f, 4f), new Vector2(-1, -1), true);
            facebook.OnButtonDown = delegate () {
                if (facebookText != null)
                {
                    facebookText.positionInMeters += new Vector2(0, -0.3f);
                }
                facebook.textureName = "Textures/Interface/Buttons/FBButtonPushed";
            };
            facebook.OnButtonUp = delegate () {
                if (facebookText != null)
                {
                    facebookText.positionInMeters = new Vector2(1f, 4.3f) + CameraController.cameraPosition;
                }
                facebook.textureName = "Textures/Interface/Buttons/FBButton";
            };
            // With no connection this shows an error popup and stops; otherwise it logs out when a
            // session exists and logs in when none does.
            facebook.OnClick = delegate () {
                if (!BackendController.HasInternet())
                {
                    new MessagePopupMenu("Error", "Internet connection\nunavailable.", null, 10f);
                    return;
                }
                if (FacebookController.instance.IsLoggedIn())
                {
                    FacebookController.instance.CallFBLogout();
                }
                else
                {
                    FacebookController.instance.CallFBLogin();
                }
            };
            objects.Add(facebook);
        }

        GUIButton back = new GUIButton("Textures/Interface/Buttons/exitButton", -0.7f - deltaLayer, new Vector2(8f, 7f), new Vector2(2.5f, 2.5f), true);
        back.OnButtonDown = delegate () {
            back.textureName = "Textures/Interface/Buttons/exitButtonPushed";
        };
        back.OnButtonUp = delegate () {
            back.textureName = "Textures/Interface/Buttons/exitButton";
        };
        back.OnClick = delegate () {
            Destroy();
        };

        objects.Add(firstActionButton);
        objects.Add(back);

        // The texture name is built from the Settings flag: music on gives MusicOn, or
        // MusicOnPushed while held. The handlers read the flag each time, so the button shows its
        // current value.
        GUIButton music = new GUIButton("Textures/Interface/Buttons/Music" + (Settings.music ? "On" : "Off"), -0.4f - deltaLayer, new Vector2(-3.7f, -6.3f), new Vector2(6f, 6f), true);
        music.OnButtonDown = delegate () {
            music.textureName = "Textures/Interface/Buttons/Music" + (Settings.music ? "On" : "Off") + "Pushed";
        };
        music.OnButtonUp = delegate () {
            music.textureName = "Textures/Interface/Buttons/Music" + (Settings.music ? "On" : "Off");
        };
        music.OnClick = delegate () {
            Settings.music = !Settings.music;
        };
        objects.Add(music);

        GUIButton sounds = new GUIButton("Textures/Interface/Buttons/Sound" + (Settings.sounds ? "On" : "Off"), -0.4f - deltaLayer, new Vector2(3.7f, -6.3f), new Vector2(6f, 6f), true);
        sounds.OnButtonDown = delegate () {
            sounds.textureName = "Textures/Interface/Buttons/Sound" + (Settings.sounds ? "On" : "Off") + "Pushed";
        };
        sounds.OnButtonUp = delegate () {
            sounds.textureName = "Textures/Interface/Buttons/Sound" + (Settings.sounds ? "On" : "Off");
        };
        sounds.OnClick = delegate () {
            Settings.sounds = !Settings.sounds;
        };
        objects.Add(sounds);

        // Saves each element's full size and position as the targets for Scale. These lists stay
        // index-aligned with objects, so every element must be added before this loop.
        foreach (GUIObject o in objects) {
            sizes.Add(o.sizeInMeters);
            positions.Add(o.positionInMeters);
        }

        allSize = 0;
        bool isScaled = false;

        Scale(0);
        // Each tick adds 2·f; with f = 0.02 the factor passes 1 after 25 ticks. It is then set to
        // exactly 1 and resizing stops, while the dimmer's alpha rises to at most 0.7.
        UpdateController.AddFixedUpdatable("OptionsMenu", delegate (float f) {
            allSize += f * 2;
            if (!isScaled)
            {
                if (allSize > 1)
                {
                    allSize = 1;
                    isScaled = true;
                }
                Scale(allSize);
            }
            black.color = new Color(1, 1, 1, Mathf.Min(allSize*0.7f, 0.7f));
        });
    }

    /// <summary>
    /// Draws each element at the factor times its saved size and offset, centred on the camera. For
    /// example, the title saved at (0, 8.7) sits 4.35 above the camera at half size when the factor
    /// is 0.5.
    /// </summary>
    void Scale(float allSizes)
    {
        for (int i = 0; i < objects.Count; i++)
        {
            objects[i].sizeInMeters = sizes[i] * allSizes;
            objects[i].positionInMeters = positions[i] * allSizes + CameraController.cameraPosition;
        }
    }

    Settings.Language NextLanguage(Settings.Language language)
    {
        return Settings.Language.English;
    }

    Settings.Language PreviousLanguage(Settings.Language language)
    {
        return Settings.Language.English;
    }

    /// <summary>
    /// Ignores success and token and reads the login state again to set the label.
    /// </summary>
    void OnFacebookLogin(bool success, string token)
    {
        if (facebookText != null)
        {
            facebookText.text = FacebookController.instance.IsLoggedIn() ? "Logout" : "Login";
        }
    }

    /// <summary>
    /// Unsubscribes from login events and runs onEnd at once rather than after the animation. It
    /// then replaces the opening callback with a closing one under another name, which shrinks the
    /// factor by 2·f per tick. When the factor reaches 0, that callback destroys every element and
    /// the dimmer.
    /// </summary>
    public void Destroy ()
    {
        FacebookController.instance.LoginEvent -= OnFacebookLogin;
        // The opening callback keeps raising allSize past 1. Without this clamp, the closing
        // callback would first spend ticks counting down the excess with no visible change.
        allSize = Mathf.Min(allSize, 1f);
        Scale(allSize);
        instance = null;
        if(onEnd != null)
        {
            onEnd();
        }
        UpdateController.RemoveFixedUpdatable("OptionsMenu");

        UpdateController.AddFixedUpdatable("OptionsMenuDestroying", delegate (float f) {
            allSize -= f * 2;
            if(allSize <= 0)
            {
                foreach (GUIObject o in objects)
                {
                    o.Destroy();
                }
                black.Destroy();
                UpdateController.RemoveFixedUpdatable("OptionsMenuDestroying");
            }
            else
            {
                Scale(allSize);
                black.color = new Color(1, 1, 1, allSize * 0.7f);
            }
        });
        facebookText = null;
    }

}
