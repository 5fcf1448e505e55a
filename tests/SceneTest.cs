/*
 * Base class that gives each test a fresh app and helpers. Each helper passes command strings to
 * App.Do one at a time and joins the results with newlines, so one string holds the screen after
 * every step.
 */
using System.IO;
using System.Linq;
using UnityEngine;

// Each test starts the app afresh, with no saved settings, against the stand-in server.
public abstract class SceneTest {
    /// <summary>
    /// Counts sign-ups so that each user name made in this process differs.
    /// </summary>
    private static int users;

    protected SceneTest() {
        // Saved files go to a fixed temp folder, and PlayerPrefs is cleared next so no login
        // carries over.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "BotLibreUnityTests");
        PlayerPrefs.DeleteAll();
        App.Start(TestServer.Root);
    }

    protected static string Do(params string[] commands) {
        return string.Join("\n", commands.Select(App.Do));
    }

    protected static T Find<T>() where T : Object {
        return Object.FindObjectOfType<T>();
    }

    protected static string SignUp() {
        // For example, the second call in process 4242 gives user2x4242.
        string user = "user" + ++users + "x" + System.Environment.ProcessId;
        Do("click MainMenuHandler.OnClickedLoginButton", "set LoginMenuHandler.usernameField " + user, "set LoginMenuHandler.passwordField secret",
            "click LoginMenuHandler.OnSignupButtonClicked", "set SignupMenuHandler.yearDropdown 1990", "set SignupMenuHandler.termsToggle on",
            "click SignupMenuHandler.OnSignUpButtonClicked");
        return user;
    }

    protected static string OpenChat(string bot) {
        return Do("click MainMenuHandler.OnClickedBrowseButton", "click BrowseMenuHandler.OnInstanceButtonClicked " + bot, "click ViewWebMediumHandler.OnActionButtonClicked");
    }
}
