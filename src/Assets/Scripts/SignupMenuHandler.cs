/*
 * Collects new account details, checks the age from the birth date, creates the user through the
 * server connection, stores the user name and token in PlayerPrefs and returns to the main menu.
 * The year list runs from the current year down to 1900, and the day list is rebuilt from the
 * selected month and year. The signup button is usable only while the terms toggle is on. Setup
 * pre-fills the username and password passed from the login panel.
 */
using BotLibre.SDK.Config;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignupMenuHandler : MenuHandler
{
    public InputField usernameField;
    public InputField passwordField;
    public InputField passwordHintField;
    public InputField fullNameField;
    public Toggle showNameToggle;
    public Dropdown monthDropdown;
    public Dropdown dayDropdown;
    public Dropdown yearDropdown;
    public InputField emailField;
    public Toggle termsToggle;
    public Button signupButton;

    public void Start()
    {
        List<String> years = new List<string>();

        // Newest year first, so option 0, the initial choice, is the current year.
        for (int i = DateTime.Now.Year; i >= 1900; i--)
        {
            years.Add(i.ToString());
        }

        yearDropdown.ClearOptions();
        yearDropdown.AddOptions(years);
        // Builds the day list for the initial month and year.
        OnMonthValueChanged();
    }

    public void OnMonthValueChanged ()
    {
        List<String> days = new List<string>();

        // Month values are zero-based, hence + 1; February (value 1) gives 29 days in 2000 but 28
        // in 1900.
        for (int i = 1, daysInMonth = DateTime.DaysInMonth(int.Parse(yearDropdown.options[yearDropdown.value].text), monthDropdown.value + 1); i <= daysInMonth; i++)
        {
            days.Add(i.ToString());
        }

        dayDropdown.ClearOptions();
        dayDropdown.AddOptions(days);
    }


    public void Setup (string username, string password) {
        usernameField.text = username;
        passwordField.text = password;
    }

    public void OnSignUpButtonClicked()
    {
        UserConfig config = new UserConfig();
        // Every text field is trimmed, including the password, so leading and trailing spaces are
        // dropped.
        config.user = usernameField.text.Trim();
        config.password = passwordField.text.Trim();
        config.hint = passwordHintField.text.Trim();
        config.name = fullNameField.text.Trim();
        config.email = emailField.text.Trim();
        config.showName = showNameToggle.isOn;

        // Runs before any request; on failure a popup has already been shown and nothing is sent.
        if (!ValidateAge()) {
            return;
        }

        try
        {
            BotLibreHandler.user = BotLibreHandler.connection.Create(config);
            // Saved to PlayerPrefs, which keeps them between runs of the app.
            PlayerPrefs.SetString("user", BotLibreHandler.user.user);
            PlayerPrefs.SetString("token", BotLibreHandler.user.token);
            PlayerPrefs.Save();
            this.guiHandler.ShowMainMenu();
        } catch (Exception _e)
        {
            Debug.Log(_e.Message);
            this.guiHandler.ShowPopupPanel("Error", _e.Message);
        }
    }

    public void OnTermsToggleValueChanged()
    {
        signupButton.interactable = termsToggle.isOn;
    }

    public void OnTermsOfServiceClicked()
    {
        Application.OpenURL("http://www.botlibre.com/terms.jsp");
    }

    public override void OnBackButtonPressed() {
        this.guiHandler.ShowLoginMenu();
    }


    bool ValidateAge ()
    {
        // Day value + 1 is the day of the month, since the day options start at 1.
        DateTime date = new DateTime(int.Parse(yearDropdown.options[yearDropdown.value].text), monthDropdown.value + 1, dayDropdown.value + 1);

        // Birth dates under one year ago count as invalid; those under 13 years ago fail the age
        // check. On the 13th birthday, midnight plus 13 years is not later than now, so it passes.
        if (date.AddYears(1) > DateTime.Now) {
            this.guiHandler.ShowPopupPanel("Error", "Please enter a valid date of birth.");
            return false;
        }
        else if (date.AddYears(13) > DateTime.Now) {
            this.guiHandler.ShowPopupPanel("Error", "User must be over 13 years old to use this app.");
            return false;
        }

        return true;
    }
}
