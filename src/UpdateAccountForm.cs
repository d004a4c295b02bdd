/*
 * Lets the signed-in player change username, email or password after confirming the current
 * password. Inputs come in entry/confirmation pairs at indices 0-1, 2-3 and 4-5. OnSubmit checks
 * the current password and each filled pair, and only when every check passes does it send the
 * values to AccountWait.UpdateInfo. The panel closes without waiting, and UpdateResponse saves the
 * profile and refreshes the shown username once a successful reply arrives.
 */
using UnityEngine;

[RequireComponent(typeof(ColliderToggle))]
public class UpdateAccountForm : InputForm
{
    [SerializeField]
    UIInput currentPasswordInput;

    [SerializeField]
    UILabel currentPasswordError;

    [SerializeField]
    GameObject submitButton;

    [SerializeField]
    UICheckbox lazyLoginCheckbox;

    [SerializeField]
    GameObject logoutPanel;

    [SerializeField]
    GameObject currentPasswordField;
    
    [SerializeField]
    UILabel usernameLabel;

    void OnInputChange()
    {
        // Submit is shown only while CheckIfAllEmpty reports that not every input is empty.
        bool empties = CheckIfAllEmpty(false);
        submitButton.SetActiveRecursively(!empties);
    }

    void OnSubmit()
    {
        ClearErrors();
        // Here true means a check failed. Each later check ORs its failure in, so any single
        // failure stops the submit, yet all checks still run and show their errors.
        bool result = CheckCurrentPassword();
        
        string resultUName = GetEntry(ref result, CheckUsername,    0, "UI_MAINMENU_NOUSERNAME");
        string resultEmail = GetEntry(ref result, CheckEmail,       2, "UI_MAINMENU_NOEMAIL");
        string resultPass =  GetEntry(ref result, CheckPassword,    4, "UI_MAINMENU_NOPASSWORD");

        if(result)
            return;

        // Fields left empty are passed as null.
        AccountWait.UpdateInfo(resultUName, resultEmail, resultPass, UpdateResponse, OnEnableParent);

        SetEmpty();
        OnDisablePanel();
    }

    void UpdateResponse(object pObject)
    {
        TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
        if(response == null)
            return;
        else if(response.success)
        {
            // The profile is saved only after a successful reply; a remembered login follows a new username.
            if (Profile.current.lazyLogin)
                Profile.globals.lazyLoginProfile = Profile.current.thePlayer.username;
            Profile.SaveGlobals();
            Profile.SaveProfile();

            usernameLabel.text = Localizer.FormatUsername(Profile.current.thePlayer.username);
        }
    }

    string GetEntry(ref bool pCheck, InputForm.CheckDelegate CheckFunc, int pIndex, string pNoEntryToken)
    {
        string value = null;

        // An empty entry skips all checks for its pair and yields null, so an untouched pair never
        // blocks the submit.
        string input = inputs[pIndex].text;
        if(!string.IsNullOrEmpty(input))
        {
            #region Check inputs
            pCheck |= CheckFunc(pIndex);

            //Make sure the entry and its confirmation match
            pCheck |= CheckMatch(pIndex, pIndex + 1, pNoEntryToken);

            //Make sure either all are empty or not.
            pCheck |= CheckIfAnyEmptyRange(pIndex, 2, true);
            #endregion

            value = input;
        }

        return value;
    }

    public override void Activate(bool pValue)
    {
        base.Activate(pValue);
        currentPasswordError.enabled = false;
        submitButton.SetActiveRecursively(false);
        // Each open or close hides the password error and the submit button; closing also wipes
        // all typed text.
        if(!pValue)
        {
            currentPasswordInput.text = string.Empty;
            SetEmpty();
        }
    }

    protected bool CheckCurrentPassword()
    {
        string cPass = currentPasswordInput.text;
        // An empty input also counts as wrong unless the stored password is empty.
        bool wrongPassword = cPass != Profile.current.thePlayer.password;

        // An empty input gets the no-password message, and a non-empty wrong one gets the
        // invalid-password message.
        string text = !string.IsNullOrEmpty(cPass) && wrongPassword ?
                          "UI_MAINMENU_INVALIDPASSWORD" : "UI_MAINMENU_NOPASSWORD";

        currentPasswordError.text = Localizer.GiveText(text);

        if(wrongPassword)
        {
            currentPasswordInput.text = string.Empty;
            currentPasswordError.enabled = true;
        }
        return wrongPassword;
    }
}
