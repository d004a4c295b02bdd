/*
 * Binds the settings panel's widgets to the stored profile. Awake fills the dropdowns with screen
 * resolutions, quality levels, languages and tutorial videos, then loads the saved values into
 * every widget. Each change handler writes one widget's value back into Profile.globals or
 * Profile.current as the user edits it. Update checks the real fullscreen flag each frame and
 * reloads all widgets when it flips, since that setting can change outside the dialog.
 */
using UnityEngine;
using System;

public class SettingsDialog : MonoBehaviour
{
    [SerializeField]
    private UISlider soundSlider;
    [SerializeField]
    private UISlider musicSlider;
    [SerializeField]
    private AudioSource SFXSliderClick;
    [SerializeField]
    private UIPopupList resolutionDropdown;
    [SerializeField]
    private UIPopupList qualityDropdown;
    [SerializeField]
    private UIPopupList languageDropdown;
    [SerializeField]
    private UIPopupList tutorialDropdown;
    [SerializeField]
    private PlayTutorial tutorial;
    [SerializeField]
    private UICheckbox vsyncCheckbox;
    [SerializeField]
    private UICheckbox windowedCheckbox;
    [SerializeField]
    private UICheckbox deathtipsCheckbox;
    [SerializeField]
    private UICheckbox rushToggleCheckbox;
    [SerializeField]
    private UISlider cameraShakeSlider;
    [SerializeField]
    private GameObject resolutionPanel;
    [SerializeField]
    private GameObject tutorialPanel;
    [SerializeField]
    private GameObject playTutorialButton;

    // Track if the screen was windowed for the changes when clicking the TAB key
    private bool wasWindowed = false;

    private void Awake()
    {
        GlobalData globals = Profile.globals;
        FillContent(globals);
        // FillContent has to run first, because SetContent reads
        // qualityDropdown.items[quality.level], which needs the list to be filled.
        SetContent(globals);

        // Seeds the value that Update compares against to detect a switch between windowed and
        // fullscreen.
        wasWindowed = Profile.quality.windowed;
    }

    private void FillContent(GlobalData globals)
    {
        foreach (Resolution res in Screen.resolutions)
        {
            // Items use ResolutionEXT's string form, the same form that SetContent selects and
            // OnResolutionSelectionChange parses back.
            string format = new ResolutionEXT(res).ToString();
            resolutionDropdown.items.Add(format);
        }

        for (int i = 0; i < QualitySettings.names.Length; i++)
        {
            // One item is added per quality level, localized from UI_QUALITY_0, UI_QUALITY_1 and
            // so on, so each item's index equals its quality level.
            qualityDropdown.items.Add(Localizer.GiveText("UI_QUALITY_" + i, null));
        }

        foreach (string language in Localizer.ListLanguages())
        {
            // The dropdown shows friendly names; OnLanguageSelectionChange converts the selection
            // back to the internal name.
            languageDropdown.items.Add(Localizer.InternalToFriendly(language));
        }

        // Called before MenuSequence and videoNames are read below.
        tutorial.Initialize();

        // The tutorial dropdown is optional; without it, OnTutorialPlay uses the no-argument
        // StartTutorial.
        if (tutorialDropdown != null)
        {
            foreach (PlayTutorial.TutorialVideo video in tutorial.MenuSequence)
            {
                // Dropdown indices follow MenuSequence order, and OnTutorialPlay passes the
                // selected index on.
                tutorialDropdown.items.Add(tutorial.videoNames[video]);
            }
        }
    }

    private void SetContent(GlobalData globals)
    {
        QualityData quality = globals.quality;

        soundSlider.sliderValue = globals.soundVolume;
        musicSlider.sliderValue = globals.musicVolume;
        MuteButton.ChangeStates(globals.muted);
        // Applies the saved mute state and volumes right away, as well as showing them.
        OptionsManager.ApplyMute(globals.muted, globals.soundVolume, globals.musicVolume);
        resolutionDropdown.selection = quality.resolution.ToString();
        // The saved level must be a valid index into the list filled by FillContent.
        qualityDropdown.selection = qualityDropdown.items[quality.level];
        languageDropdown.selection = Localizer.InternalToFriendly(Profile.globals.language);
        windowedCheckbox.isChecked = quality.windowed;
        deathtipsCheckbox.isChecked = globals.deathtipsOn;
        // Vsync is stored as an int: any non-zero value shows as checked, and OnVSyncChange writes
        // back 1 or 0.
        vsyncCheckbox.isChecked = (Profile.globals.quality.vsync != 0);
        // Camera shake comes from the current player profile, not from the global settings.
        cameraShakeSlider.sliderValue = Profile.current.camShake;

        if (rushToggleCheckbox != null)
        {
            rushToggleCheckbox.isChecked = Profile.globals.rushToggle;
        }
    }

    private void OnSoundVolumeChange()
    {
        // The click sound plays only when the dialog is active and the value really differs, so
        // re-applying the stored value, as SetContent does, makes no sound.
        if (gameObject.active && Profile.globals.soundVolume != soundSlider.sliderValue)
        {
            SFXSliderClick.Play();
        }

        Profile.globals.soundVolume = soundSlider.sliderValue;

        // While muted, ApplyMute gets the new volumes; when not muted, this handler only stores
        // the value.
        if (Profile.globals.muted)
        {
            OptionsManager.ApplyMute(true, Profile.globals.soundVolume, Profile.globals.musicVolume);
        }
    }

    private void OnMusicVolumeChange()
    {
        Profile.globals.musicVolume = musicSlider.sliderValue;

        if (Profile.globals.muted)
        {
            OptionsManager.ApplyMute(true, Profile.globals.soundVolume, Profile.globals.musicVolume);
        }
    }

    private void OnResolutionSelectionChange()
    {
        // An empty selection is ignored, so the stored resolution stays as it was.
        if (!string.IsNullOrEmpty(resolutionDropdown.selection))
        {
            Profile.globals.quality.resolution = ResolutionEXT.ToResolutionEXT(resolutionDropdown.selection);
        }
    }

    private void OnQualityLevelSelectionChange()
    {
        // Works because item index equals quality level, as FillContent built the list.
        Profile.globals.quality.level = qualityDropdown.selectionIndex;
    }

    private void OnLanguageSelectionChange()
    {
        if (!string.IsNullOrEmpty(languageDropdown.selection))
        {
            string language = Localizer.FriendlyToInternal(languageDropdown.selection);

            Localizer.SetLanguage(language);
        }
    }

    private void OnTutorialPlay()
    {
        if (tutorialDropdown != null)
        {
            // Passes the selected dropdown index together with GameMode.None.
            tutorial.StartTutorial(GameMode.None, tutorialDropdown.selectionIndex);
        }
        else
        {
            tutorial.StartTutorial();
        }
    }

    private void OnVSyncChange()
    {
        // true becomes 1 and false becomes 0.
        Profile.globals.quality.vsync = Convert.ToInt32(vsyncCheckbox.isChecked);
    }

    private void OnWindowedChange()
    {
        Profile.globals.quality.windowed = windowedCheckbox.isChecked;
    }

    private void OnDeathtipsChange()
    {
        Profile.globals.deathtipsOn = deathtipsCheckbox.isChecked;
    }

    private void OnCameraShakeChange()
    {
        Profile.current.camShake = cameraShakeSlider.sliderValue;
    }

    private void OnRushToggleChange()
    {
        Profile.globals.rushToggle = rushToggleCheckbox.isChecked;
    }

    // Special case checkbox because pressing TAB while the editor is full screened will update the checkbox that's normally hidden
    private void Update()
    {
        // Once the fullscreen state differs from the last seen value, the profile is updated and
        // every widget is reloaded so the windowed checkbox reflects it.
        bool isWindowed = !Screen.fullScreen;

        if (isWindowed != wasWindowed)
        {
            Profile.quality.windowed = isWindowed;
            wasWindowed = isWindowed;
            SetContent(Profile.globals);
        }
    }
}
