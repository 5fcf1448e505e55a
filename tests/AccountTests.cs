/*
 * Drives the app through the command strings of SceneTest.Do to cover four things: restoring the
 * login after a restart, a rejected password, the sign-up form's date and terms checks, and which
 * main-menu items work signed out or signed in. Each test begins from a fresh App.Start with
 * PlayerPrefs cleared, so any account a test needs comes from SignUp first.
 */
using System;
using UnityEngine;
using Xunit;

// Start, log in, sign up, main menu.
public class AccountTests : SceneTest {
    [Fact]
    public void StartRestoresTheSavedLoginFromItsToken() {
        // SignUp leaves this user logged in, and restarting against the same server root must
        // bring that user back from what was saved, with no login steps.
        string user = SignUp();
        App.Start(TestServer.Root);
        Assert.Equal(user, BotLibreHandler.user.user);
        Assert.True(Find<MainMenuHandler>().logoutButton.activeSelf);
    }

    [Fact]
    public void LogInShowsTheServersErrorForAWrongPassword() {
        string user = SignUp();
        // SignUp left this user signed in, so logging out comes first to make the login button
        // clickable.
        Do("click MainMenuHandler.OnClickedLogoutButton", "click MainMenuHandler.OnClickedLoginButton", "set LoginMenuHandler.usernameField " + user,
            "set LoginMenuHandler.passwordField wrong");
        Assert.Contains("descriptionText: Invalid password", Do("click LoginMenuHandler.OnLoginButtonClicked"));
        Assert.Null(BotLibreHandler.user);
        // The error popup must be dismissed with OK before the form is used again, and the
        // password SignUp sets, "secret", then reaches the main menu.
        Assert.Contains("[mainMenuPanel]", Do("click PopupHandler.OnOKButtonClicked", "set LoginMenuHandler.passwordField secret", "click LoginMenuHandler.OnLoginButtonClicked"));
        Assert.Equal(user, BotLibreHandler.user.user);
    }

    [Fact]
    public void SignUpChecksAgeAndTermsAndKeepsTheAccount() {
        Do("click MainMenuHandler.OnClickedLoginButton", "click LoginMenuHandler.OnSignupButtonClicked", "set SignupMenuHandler.yearDropdown 2024",
            "set SignupMenuHandler.monthDropdown February");
        // 2024 is a leap year, so February must offer 29 days.
        Assert.Equal(29, Find<SignupMenuHandler>().dayDropdown.options.Count);
        // With the terms toggle still off, the sign-up click is expected to be refused as not
        // enabled.
        Assert.Contains("not on screen or not enabled", Do("click SignupMenuHandler.OnSignUpButtonClicked"));
        Do("set SignupMenuHandler.termsToggle on", "set SignupMenuHandler.usernameField kid" + Environment.ProcessId, "set SignupMenuHandler.passwordField pw");
        // The current year is rejected as an invalid date and five years back as under age, while
        // 1990 passes. Each rejection leaves a popup that needs OK.
        Assert.Contains("valid date of birth", Do("set SignupMenuHandler.yearDropdown " + DateTime.Now.Year, "click SignupMenuHandler.OnSignUpButtonClicked"));
        Assert.Contains("over 13", Do("click PopupHandler.OnOKButtonClicked", "set SignupMenuHandler.yearDropdown " + (DateTime.Now.Year - 5), "click SignupMenuHandler.OnSignUpButtonClicked"));
        Assert.Contains("[mainMenuPanel]", Do("click PopupHandler.OnOKButtonClicked", "set SignupMenuHandler.yearDropdown 1990", "click SignupMenuHandler.OnSignUpButtonClicked"));
        // The new account is kept in PlayerPrefs under "user".
        Assert.Equal("kid" + Environment.ProcessId, PlayerPrefs.GetString("user"));
    }

    [Fact]
    public void MainMenuItemsFollowTheLoginState() {
        // Signed out, Create leads to the login panel with a message instead.
        string screen = Do("click MainMenuHandler.OnClickedCreateButton");
        Assert.Contains("You must sign in first.", screen);
        Assert.Contains("[loginMenuPanel]", screen);
        Do("click PopupHandler.OnOKButtonClicked", "key escape", "click MainMenuHandler.OnMenuClicked");
        // While signed out, the dropdown's Log out entry cannot be chosen.
        Assert.Contains("not enabled", Do("set MainMenuHandler.menuDropDown Log out"));
        SignUp();
        Do("click MainMenuHandler.OnMenuClicked", "set MainMenuHandler.menuDropDown Website");
        // The Website item shows up as an OpenURL line in the returned screen text.
        Assert.Contains("OpenURL https://www.botlibre.com", Do("click MainMenuHandler.OnMenuItemSelected"));
        Assert.Contains("[createBotMenuPanel]", Do("click MainMenuHandler.OnClickedCreateButton"));
        Do("key escape", "click MainMenuHandler.OnMenuClicked", "set MainMenuHandler.menuDropDown Log out", "click MainMenuHandler.OnMenuItemSelected");
        Assert.Null(BotLibreHandler.user);
        Assert.True(Find<MainMenuHandler>().loginButton.activeSelf);
    }
}
