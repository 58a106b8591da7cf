using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 8, in the title scene.</summary>
public class MenuTests
{
    private static readonly string[] LogIn = { "click ProfileButton", "type NameInput ana", "type PasswordInput ana123", "key Return", "wait 0.5" };

    [Fact]
    public void LogsInWithEnterAndTellsAnEmptyFieldAndAWrongPassword()
    {
        using Session game = new Session(service: true);
        game.Type("click ProfileButton", "type NameInput ana", "key Return");
        Assert.Contains("[ResultText] Por favor ingrese nombre y password.", game.Screen);

        game.Type("type PasswordInput nope", "key Return", "wait 0.5");
        Assert.Contains("[ResultText] Login fallido. Usuario o password incorrectos.", game.Screen);

        game.Type("type NameInput ana", "type PasswordInput ana123", "key Return", "wait 0.5");
        Assert.Contains("[ProfileInfo] Bienvenido, ana! \nEdad: 24 \nMail: ana@example.com", game.Screen);
        Assert.True(GameObject.Find("ProfileMenu").activeSelf);
        Assert.Null(GameObject.Find("LoginMenu"));
    }

    [Fact]
    public void LoginFailsWhenTheServiceIsDown()
    {
        using Session game = new Session();
        game.Type("click ProfileButton", "type NameInput ana", "type PasswordInput ana123", "click LoginButton", "wait 0.5");
        Assert.Contains("[ResultText] Usuario y/o password incorrectos. Error de conexion con el servidor.", game.Screen);
        Assert.False(SessionManager.Instance.IsLoggedIn);
    }

    [Fact]
    public void ProfileOpensOnlyWhenLoggedInAndLogoutGoesBackToTheMainMenu()
    {
        using Session game = new Session(service: true);
        game.Type("click ProfileButton", "key Escape");
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.Null(GameObject.Find("LoginMenu"));

        game.Type(LogIn);
        game.Type("click ProfileBackButton", "click ProfileButton");
        Assert.NotNull(GameObject.Find("ProfileMenu"));

        game.Type("click LogoutButton");
        Assert.False(SessionManager.Instance.IsLoggedIn);
        game.Type("click ProfileButton");
        Assert.NotNull(GameObject.Find("LoginMenu"));
    }

    [Fact]
    public void StatusTurnsGreenWhenLoggedInAndRedWhenTheServiceStops()
    {
        using Session game = new Session(service: true);
        Image status = Session.Find<Image>("StatusIcon");
        Assert.Equal("red", status.sprite.name);

        game.Type(LogIn);
        Assert.Equal("green", status.sprite.name);
        game.Type("click PointShopButton");

        game.StopService();
        game.Type("wait 5.5");
        Assert.Equal("red", status.sprite.name);
        Assert.False(SessionManager.Instance.IsLoggedIn);
        Assert.Null(GameObject.Find("PointShopMenu"));
        Assert.Contains("[ResultText] Se perdio la conexion con el servidor.", game.Screen);
    }

    [Fact]
    public void LoadsThePlayersPointsIntoThePointShop()
    {
        using Session game = new Session(service: true);
        game.Type(LogIn);
        game.Type("click PointShopButton", "click LoadPointsButton", "wait 0.5");
        foreach (string shown in new[] { "Social = 3", "Physical = 4", "Affective = 2", "Cognitive = 5", "Linguistic = 1" })
        {
            Assert.Contains("] " + shown, game.Screen);
        }
        Assert.Contains("[StatusMessage] Points loaded successfully", game.Screen);
        Assert.Equal("cognitive", LoadBGInfo.GetDimension(3));
        Assert.Equal(5, LoadBGInfo.GetData(3));
        Assert.Equal(15, LoadBGInfo.AllPoints());

        Session.Find<LoadBGInfo>("PointShopMenu").StartCoroutine(LoadBGInfo.GetAllAttributesCategory());
        game.Type("wait 0.5");
        Assert.Contains("{\"id_attributes\":4,\"name\":\"linguistic\"}", game.Screen);
    }
}
