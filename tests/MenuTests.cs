/*
 * Tests the sign-up, log-in and character selection scenes by typing into fields and clicking
 * buttons, with accounts kept by the service that GameTest starts. Each registration uses a fresh
 * Guid email, so tests don't collide on the same server. Replies from the service take a number of
 * frames, so those checks poll with Until; checks made only inside the game use fixed frame
 * counts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Loads SignUp, always types the user name ana, then fills the email and both passwords and
    /// clicks register.
    /// </summary>
    static void SignUp(string email, string pass1, string pass2) => Run("scene SignUp", "type username ana",
        "type email " + email, "type pass1 " + pass1, "type pass2 " + pass2, "click register");

    [Fact]
    public void SignUpRegistersThenOpensLogInAndShowsTheServersMessage()
    {
        var email = Guid.NewGuid() + "@x";
        SignUp(email, "123", "123");
        Until(() => Scene == "Login");
        // Registering the same email a second time makes the service answer with its duplicate
        // message, which is then shown.
        SignUp(email, "123", "123");
        Until(() => GameObject.Find("ErrorText") != null);
        Assert.Equal("El email ya esta registrado", Shown("ErrorText"));
    }

    [Fact]
    public void SignUpShowsEmptyFieldsAndUnequalPasswordsAndSendsNothing()
    {
        // With every field empty the error is shown and the scene stays on SignUp.
        Run("scene SignUp", "click register", "frames 20");
        Assert.Equal("Llene los campos exigidos", Shown("ErrorText"));
        Assert.Equal("SignUp", Scene);
        var email = Guid.NewGuid() + "@x";
        SignUp(email, "123", "124");
        // Passwords 123 and 124 are refused before anything is sent, so the error shows at once.
        Assert.Equal("Las contraseñas no coinciden", Shown("ErrorText"));
        Run("frames 20");
        SignUp(email, "123", "123");
        Until(() => Scene == "Login");
    }

    [Fact]
    public void LogInOpensCharacterSelection()
    {
        var email = Guid.NewGuid() + "@x";
        SignUp(email, "123", "123");
        Until(() => Scene == "Login");
        Run("type email " + email, "type pass 123", "click login");
        Until(() => Scene == "CharacterSelection");
    }

    [Fact]
    public void LogInShowsEmptyFieldsAndTheServersReason()
    {
        Run("scene Login", "type email nobody@x", "click login", "frames 20");
        Assert.Equal("Llene los campos exigidos", Shown("ErrorText"));
        Run("click closeError");
        // closeError removes the error object, so Find returns null.
        Assert.Null(GameObject.Find("ErrorText"));
        Run("type pass wrong", "click login");
        Until(() => GameObject.Find("ErrorText") != null);
        Assert.Equal("Email o contraseña incorrectos", Shown("ErrorText"));
    }

    [Fact]
    public void MovesBetweenLogInAndSignUp()
    {
        Run("scene Login", "click goToSignUp", "frames 1");
        Assert.Equal("SignUp", Scene);
        Run("click goToLogin", "frames 1");
        Assert.Equal("Login", Scene);
    }

    [Fact]
    public void ChoosesACharacterWrappingBothWays()
    {
        // previous from the first character wraps to the last, index 2; two nexts then wrap to
        // index 1, which start saves as selectedCharacter.
        Run("scene CharacterSelection", "click previous");
        var characters = Find<CharacterSelection>().characters;
        Assert.Equal(new[] { false, false, true }, characters.Select(c => c.activeSelf));
        Run("click next", "click next");
        Assert.Equal(new[] { false, true, false }, characters.Select(c => c.activeSelf));
        Run("click start", "frames 1");
        Assert.Equal(1, PlayerPrefs.GetInt("selectedCharacter"));
        Assert.Equal("MainScene", Scene);
    }

    [Fact]
    public void TurnsThePreviewWhileHeldAndWithTheMouse()
    {
        Run("scene CharacterSelection", "press left", "frames 60", "release left", "frames 10");
        var characters = GameObject.Find("Characters").transform;
        // Holding left for 60 frames turns the preview to a yaw of 100; holding right for 30 turns
        // it back by 50.
        Assert.Equal(100, Host.Yaw(characters.rotation), 1);
        Run("press right", "frames 30", "release right");
        Assert.Equal(50, Host.Yaw(characters.rotation), 1);
        Run("drag 2");
        // drag 2 turns Character1 itself to a yaw of −40, not the Characters parent.
        Assert.Equal(-40, Host.Yaw(GameObject.Find("Character1").transform.rotation), 1);
    }
}
