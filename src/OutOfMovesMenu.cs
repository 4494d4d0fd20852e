/*
 * Builds an animated popup shown when the player has run out of moves. It offers extra moves
 * (Settings.buyMovesAward) for coins or, when the ad controller allows it, through a rewarded
 * video. A bank shortcut lets the player add coins while the popup stays open. Elements are
 * recorded in objects with parallel lists of their full sizes and positions, which Scale uses to
 * grow and shrink them around the camera through named fixed-update callbacks. Destroy takes a
 * flag that decides whether onEnd runs. Buying or watching the video passes false, while the exit
 * button uses the default true.
 */
using System.Collections.Generic;

using UnityEngine;

public class OutOfMovesMenu
{

    public static OutOfMovesMenu instance;
    List<GUIObject> objects;
    List<Vector2> sizes;
    List<Vector2> positions;
    Actions.VoidVoid onEnd;
    GUIObject black;
    /// <summary>
    /// Scale factor for the open and close animation, from 0 (collapsed) to 1 (full size). It can
    /// exceed 1 until Destroy clamps it.
    /// </summary>
    float allSize;
    
    public OutOfMovesMenu(int cost, Actions.VoidVoid onFirstAction = null, Actions.VoidVoid _onEnd = null, float deltaLayer = 0f)
    {
        objects = new List<GUIObject>();
        sizes = new List<Vector2>();
        positions = new List<Vector2>();
        instance = this;
        onEnd = _onEnd;

        new SlideController(0, 0, SlideController.Mode.ReadOnly);

        // Full-view dimmer that starts transparent and stays out of objects, so only its alpha
        // animates.
        black = new GUIImageAlpha("Textures/Black", -1.1f + deltaLayer, new Vector2(0f, 0f), new Vector2(CameraController.widthInMeters, CameraController.heightInMeters));
        black.color = new Color(1, 1, 1, 0);
        black.isClickable = true;

        objects.Add(new GUIImage("Textures/Interface/AfterWinMenu/Window", -1f - deltaLayer, new Vector2(0f, 0f), new Vector2(-1, -1)));

        objects.Add(new GUIImage("Textures/Interface/Options/Panel", -0.6f - deltaLayer, new Vector2(0, 2.5f), new Vector2(10, 8)));
        // Shows the coin balance at construction; the bank callbacks refresh it after a purchase.
        GUIText moneyText = new GUIText(Settings.money.ToString(), -0.4f - deltaLayer, new Vector2(0f, -11.08f), new Vector2(0.3f, 0.3f), GUIText.FontName.Font5, false, TextAnchor.MiddleCenter);
        moneyText.textColor = new Color(0.19f, 0.21f, 0.21f);
        GUIText titleText = new GUIText("Continue?", -0.4f - deltaLayer, new Vector2(0.4f, 12.75f), new Vector2(0.4f, 0.4f), GUIText.FontName.Font5, false, TextAnchor.MiddleCenter);
        GUIText youText = new GUIText("You are out of moves!", -0.4f - deltaLayer, new Vector2(0f, 8.25f), new Vector2(0.2f, 0.2f), GUIText.FontName.Font5, false, TextAnchor.MiddleCenter);
        youText.textColor = new Color(0.19f, 0.21f, 0.21f);

        GUIText awardText = new GUIText("+" + Settings.buyMovesAward.ToString(), -0.4f - deltaLayer, new Vector2(-0.9f, 3.25f), new Vector2(0.6f, 0.6f), GUIText.FontName.Font5, false, TextAnchor.MiddleCenter);
        awardText.textColor = new Color(0.19f, 0.21f, 0.21f);
        GUIText movesText = new GUIText("moves", -0.4f - deltaLayer, new Vector2(0f, 0.8f), new Vector2(0.3f, 0.3f), GUIText.FontName.Font5, false, TextAnchor.MiddleCenter);
        movesText.textColor = new Color(0.19f, 0.21f, 0.21f);

        objects.Add(moneyText);
        objects.Add(titleText);
        objects.Add(youText);
        objects.Add(awardText);
        objects.Add(movesText);

        // The free-video button exists only when the ad controller allows it. It sits on the left
        // at x = -3.9, and the buy button shifts right to make room.
        if (AdsControllerNew.instance.CanShow2ndChanceVideo())
        {
            float videoX = -3.9f;
            float videoY = -5.3f;
            GUIText videoText = new GUIText("Free", -0.4f + deltaLayer, new Vector2(-2.5f, videoY), new Vector2(0.25f, 0.25f), GUIText.FontName.Font5, false, TextAnchor.MiddleCenter);
            videoText.textColor = new Color(0.19f, 0.21f, 0.21f);
            GUIImage adImage = new GUIImage("Textures/Interface/Buttons/WatchVid", -0.5f + deltaLayer, new Vector2(-5.5f, videoY), new Vector2(3, 3));
            GUIButton videoButton = new GUIButton("Textures/Interface/Buttons/OrangeButton", -0.6f + deltaLayer, new Vector2(videoX, videoY), new Vector2(7f, 4.75f), true);
            // Pressing lowers the icon from y = -5.3 to -5.5 and the label by 0.2; release
            // restores both.
            videoButton.OnButtonDown = delegate () {
                adImage.positionInMeters = new Vector2(-5.5f, -5.5f);
                videoText.positionInMeters += new Vector2(0, -0.2f);
                videoButton.textureName = "Textures/Interface/Buttons/OrangeButtonPushed";
            };
            videoButton.OnButtonUp = delegate () {
                adImage.positionInMeters = new Vector2(-5.5f, videoY);
                videoText.positionInMeters = new Vector2(-2.5f, videoY);
                videoButton.textureName = "Textures/Interface/Buttons/OrangeButton";
            };
            videoButton.OnClick = delegate () {
                // Only a positive result grants the moves and closes the popup. Any other result
                // leaves the popup open.
                AdsControllerNew.instance.Show2ndChanceVideo(delegate (int result)
                {
                    if(result > 0)
                    {
                        if(onFirstAction != null) onFirstAction();
                        // Destroy(false) skips onEnd, because this closes by granting moves, not
                        // by declining. The video elements are then destroyed at once and taken
                        // out of objects, with their sizes and positions, so the fade-out loop
                        // does not destroy them again and the rest keep their own.
                        Destroy(false);
                        videoText.Destroy();
                        videoButton.Destroy();
                        // Each index is looked up before its Remove, so sizes and positions lose
                        // the entry at the same slot that objects does.
                        sizes.RemoveAt(objects.IndexOf(videoText));
                        positions.RemoveAt(objects.IndexOf(videoText));
                        objects.Remove(videoText);
                        sizes.RemoveAt(objects.IndexOf(videoButton));
                        positions.RemoveAt(objects.IndexOf(videoButton));
                        objects.Remove(videoButton);
                    }
                });
            };
            objects.Add(videoText);
            objects.Add(adImage);
            objects.Add(videoButton);
        }

        GUIImage coinImage = new GUIImage ("Textures/Interface/Achievments/Coin", -0.4f - deltaLayer, new Vector2(-3.5f, -11f), new Vector2(2.25f, 2.25f));
        objects.Add(coinImage);
        GUIButton bank = new GUIButton("Textures/Interface/Buttons/Bank", -0.5f - deltaLayer, new Vector2(3.5f, -11f), new Vector2(2.5f, 2.5f), true);
        // Opens a bank popup at layer 10 - deltaLayer whose callback rewrites the balance text.
        // This popup stays open underneath.
        bank.OnClick = delegate ()
        {
            new BankMenu(delegate () {
                moneyText.text = Settings.money.ToString();
            },null,10f - deltaLayer);
        };
        bank.OnButtonDown = delegate ()
        {
            bank.texture = ResourcesController.LoadIgnore("Textures/Interface/Buttons/BankPushed") as Texture;
        };
        bank.OnButtonUp = delegate ()
        {
            bank.texture = ResourcesController.LoadIgnore("Textures/Interface/Buttons/Bank") as Texture;
        };
        objects.Add(bank);
        

        // Puts the buy button at x = 3.9 when the video button is present and at 0 otherwise. The
        // price is right-anchored at buyX + 0.4 and the coin at buyX + 1.7, so with no video the
        // price ends at 0.4 and the coin sits at 1.7.
        float buyX = AdsControllerNew.instance.CanShow2ndChanceVideo() ? 3.9f : 0f;
        float buyY = -5.3f;
        GUIText priceText = new GUIText(cost.ToString(), -0.4f - deltaLayer, new Vector2(buyX + 0.4f, buyY), new Vector2(0.3f, 0.3f), GUIText.FontName.Font5, false, TextAnchor.MiddleRight);

        priceText.textColor = new Color(0.19f, 0.21f, 0.21f);

        GUIImage coin2Image = new GUIImage ("Textures/Interface/Achievments/Coin", -0.4f - deltaLayer, new Vector2(buyX + 1.7f, buyY), new Vector2(2.25f, 2.25f));
        GUIButton buy = new GUIButton("Textures/Interface/Buttons/GreenButton", -0.6f - deltaLayer, new Vector2(buyX, buyY), new Vector2(7f, 4.75f), true);
        buy.OnButtonDown = delegate () {
            coin2Image.positionInMeters = new Vector2(buyX + 1.7f, -5.5f);
            priceText.positionInMeters += new Vector2(0, -0.2f);
            buy.textureName = "Textures/Interface/Buttons/GreenButtonPushed";
        };
        buy.OnButtonUp = delegate () {
            coin2Image.positionInMeters = new Vector2(buyX + 1.7f, buyY);
            priceText.positionInMeters = new Vector2(buyX + 0.4f, buyY) + CameraController.cameraPosition;
            buy.textureName = "Textures/Interface/Buttons/GreenButton";
        };
        // If the balance is below cost, this opens the bank instead of buying. Otherwise it
        // subtracts the cost (for example, 50 coins and cost 30 leaves 20), runs onFirstAction and
        // closes without onEnd.
        buy.OnClick = delegate () {
            if(Settings.money < cost)
            {
                new BankMenu(delegate () {
                    moneyText.text = Settings.money.ToString();
                }, null, 10f - deltaLayer);
            }
            else
            {
                Settings.money -= cost;
                if(onFirstAction != null) onFirstAction();
                Destroy(false);
            }
        };

        GUIButton back = new GUIButton("Textures/Interface/Buttons/exitButton", -0.7f - deltaLayer, new Vector2(8f, 11f), new Vector2(2.5f, 2.5f), true);

        back.OnButtonDown = delegate () {
            back.textureName = "Textures/Interface/Buttons/exitButtonPushed";
        };
        back.OnButtonUp = delegate () {
            back.textureName = "Textures/Interface/Buttons/exitButton";
        };
        // Uses the default wasBack = true, so within this class only the exit button makes Destroy
        // run onEnd.
        back.OnClick = delegate () {
            Destroy();
        };
        objects.Add(priceText);
        objects.Add(coin2Image);
        objects.Add(buy);
        objects.Add(back);

        objects.Add(new GUIImage("Textures/Interface/Options/Panel", -0.6f - deltaLayer, new Vector2(0, -11.03f), new Vector2(-1, -1)));

        // Saves full sizes and positions index-aligned with objects. Any element added after this
        // loop would break that alignment for Scale and for the video branch's removals.
        foreach (GUIObject o in objects)
        {
            sizes.Add(o.sizeInMeters);
            positions.Add(o.positionInMeters);
        }

        allSize = 0;
        bool isScaled = false;

        Scale(0);
        // Opening animation: each tick adds 2·f to the factor until it passes 1, then fixes it at
        // 1 and stops resizing. The dimmer's alpha stays capped at 0.7.
        UpdateController.AddFixedUpdatable("OutOfMovesMenu", delegate (float f) {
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
            black.color = new Color(1, 1, 1, Mathf.Min(allSize * 0.7f, 0.7f));
        });
    }

    /// <summary>
    /// Draws each element at the factor times its saved size and offset, centred on the camera. At
    /// factor 0.5, the bank saved at (3.5, -11) sits at (1.75, -5.5) from the camera.
    /// </summary>
    void Scale(float allSizes)
    {
        for (int i = 0; i < objects.Count; i++)
        {
            objects[i].sizeInMeters = sizes[i] * allSizes;
            objects[i].positionInMeters = positions[i] * allSizes + CameraController.cameraPosition;
        }
    }

    /// <summary>
    /// Clears instance and runs onEnd only when wasBack is true. It then replaces the opening
    /// callback with a closing one that shrinks the factor by 2·f per tick and destroys every
    /// element left in objects, plus the dimmer, when the factor reaches 0.
    /// </summary>
    public void Destroy (bool wasBack = true)
    {
        // The opening callback keeps raising allSize past 1; clamping here makes the shrink start
        // from full size without waiting on the excess.
        allSize = Mathf.Min(allSize, 1f);
        Scale(allSize);
        instance = null;
        if(onEnd != null)
        {
            if(wasBack)
            {
                onEnd();
            }
        }
        UpdateController.RemoveFixedUpdatable("OutOfMovesMenu");

        UpdateController.AddFixedUpdatable("OutOfMovesMenuDestroying", delegate (float f) {
            allSize -= f * 2;
            if(allSize <= 0)
            {
                foreach (GUIObject o in objects)
                {
                    o.Destroy();
                }
                black.Destroy();
                UpdateController.RemoveFixedUpdatable("OutOfMovesMenuDestroying");
            }
            else
            {
                Scale(allSize);
                black.color = new Color(1, 1, 1, allSize * 0.7f);
            }
        });
    }

}
