// Registers the two scenes of the game with the engine stand-in.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Game", 0, GameScene.Build);
        Host.RegisterScene("EditBoard", 1, EditBoardScene.Build);
    }
}
