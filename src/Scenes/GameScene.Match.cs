using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
	static void BuildMatch()
	{
	}
}
