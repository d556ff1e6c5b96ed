/*
 * Sets a UI Image from a logo name. In multiplayer with FBHandler logged in, the names "you" and
 * "opponent" (ignoring case) load a 256-pixel picture through UIController.loadImageFromUrl on the
 * GameManager object instead, using a URL built from the user's or opponent's id. In every other
 * case the sprite comes from Resources under ui/logos, and a missing sprite leaves the image
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiImageLoader : MonoBehaviour
{
	public static void updateUiImageGraphic(string fileName, Image uiImage, int imageType = 0)
	{
		bool isLoadingFromthenet = false;

		if(GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER)
		{
			if(FBHandler.isLoggedIn() == true)
			{
				if(fileName.ToLower() == "you" && FBHandler.userId.ToLower() != string.Empty)
				{
					string photoUrl = "https://graph.facebook.com/v2.1/"+FBHandler.userId+"/picture?width=256&height=256&redirect=true";
					
					GameManager.getInstance().GetComponent<UIController>().loadImageFromUrl(photoUrl, uiImage);

					isLoadingFromthenet = true;
				}
				else if(fileName.ToLower() == "opponent" && GameManager.getInstance().opponentFbId.ToLower() != "opponent" &&  GameManager.getInstance().opponentFbId.ToLower() != string.Empty)
				{
					string photoUrl = "https://graph.facebook.com/v2.1/"+GameManager.getInstance().opponentFbId+"/picture?width=256&height=256&redirect=true";
					
					GameManager.getInstance().GetComponent<UIController>().loadImageFromUrl(photoUrl, uiImage);

					isLoadingFromthenet = true;
				}
			}

			else
			{
				isLoadingFromthenet = false;
			}

		}//End of if(GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER)

		if(!isLoadingFromthenet)
		{
			Sprite userSprite = Resources.Load<Sprite>("ui/logos/"+fileName);

			if(userSprite != null)
			{
				uiImage.sprite = userSprite;
			}
		}
	}

}
