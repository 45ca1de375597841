// The start: does the host's part (the Login scene's objects and the frame loop) and no more.
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        LoginScene.Register();
        Application.LoadLevel("Login");
        Player.Run();
    }
}
