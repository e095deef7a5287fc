/*
 * Shows a box's empty text and highlight only while the parent AnimalBox has camera focus and
 * holds no animal. When a focused box holds an animal of a premium type and the camera's overview
 * factor is 0, it opens a one-time introduction popup and stores the type in the save data.
 * checkedIntroduction limits that check to once per focus.
 */
using UnityEngine;
using System;

public class EmptyText : MonoBehaviour
{
    AnimalBox box;
    UITextField uitext;
    UIElement uiElement;
    GameObject highlight;

    bool checkedIntroduction;

    public void Awake()
    {
        // Needs a parent with an AnimalBox and a sibling named EmptyHighlight; a missing sibling
        // throws when gameObject is read.
        box         = this.transform.parent.GetComponent<AnimalBox>();
        uitext      = this.GetComponent<UITextField>();
        uiElement   = this.GetComponent<UIElement>();
        highlight   = this.transform.parent.FindChild("EmptyHighlight").gameObject;
    }

    public void Update()
    {
        bool hasFocus       = box.HasCameraFocus();
        SetEnabled(hasFocus && box.IsFree());
        // Clearing the flag on focus loss makes the introduction check run again the next time the
        // box is focused.
        if(!hasFocus)
            checkedIntroduction = false;

        if(!checkedIntroduction && hasFocus && !box.IsFree())
        {
            CameraControl cameraControl = CameraControl.GetInstance();
            // Until the overview factor is exactly 0 the flag stays false, so the check is retried
            // every frame.
            if(cameraControl.GetOverviewFactor() == 0)
            {
                checkedIntroduction = true;
                CheckPremiumAnimalIntroduction();
            }
        }
    }

    public void SetEnabled(bool _enabled)
    {
        uitext.enabled  = _enabled;
        uiElement.enabled  = _enabled;
        highlight.active = _enabled;

    }

    /// <summary>
    /// Returns early for non-premium box types and for types already in seenPremiumIntroductions;
    /// otherwise it shows the popup, appends the type and saves, so each type is introduced once.
    /// </summary>
    void CheckPremiumAnimalIntroduction()
    {
        bool animalIsPremium    = false;
        AnimalFactory factory   = Game.GetAnimalFactory();
        for(int i=0; i<factory.allowedPremiumTypes.Length; ++i)
        {
            if(factory.allowedPremiumTypes[i] == box.type)
            {
                animalIsPremium     = true;
                break;
            }
        }
        if(!animalIsPremium)
            return;


        SaveData data           = Game.GetSaveData();
        for(int i=0; i<data.seenPremiumIntroductions.Length; ++i)
        {
            if(box.type == data.seenPremiumIntroductions[i])
                return;
        }
        // use the popup instead of a tutorial bubble: bubble has no clear focus: player will not know where to click
        MenuController menu     = Game.GetMenuController();
        menu.ShowPopup(PopupType.QuestDialog, PopupBehavior.ReopenIfAlreadyPresent);
        Popup p                 = menu.GetPopup();
        QuestDialog qd          = p.gameObject.GetComponent<QuestDialog>();
        // The key comes from the enum name in upper case, so a box type named Deer would use
        // INTRODUCTION_DEER.
        string animalName       = box.type.ToString().ToUpper();
        qd.message.SetLocalizedText("INTRODUCTION_"+animalName);

        // Arrays are fixed size, so a copy one element longer is built with the new type placed
        // last.
        AnimalType[] intros     = new AnimalType[data.seenPremiumIntroductions.Length+1];
        for(int i=0; i<data.seenPremiumIntroductions.Length; ++i)
        {
            intros[i]           = data.seenPremiumIntroductions[i];
        }
        intros[intros.Length-1] = box.type;
        data.seenPremiumIntroductions = intros;
        Game.Save();
    }
}
