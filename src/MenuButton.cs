/*
 * A sprite-based menu button. Pressing it shows pushing_sprite, and releasing it restores the
 * default sprite and calls, by name, the method named in button_function through SendMessage.
 * Panel handlers show the `activate` object and hide the panel that holds this button. Settings
 * and Help also point the new panel's Back button at the panel just hidden, so Back reverses the
 * switch. Other handlers toggle the Sounds and Effects flags in PlayerPrefs, open share pages, or
 * show the Social leaderboard and achievement screens once the user is signed in.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class MenuButton : MonoBehaviour
{
	/// <summary>
	/// Must name a method on some component of this object; by default SendMessage logs an error
	/// when nothing receives it.
	/// </summary>
	public string button_function; // функция срабатывающая при нажатии на кнопки
	public Sprite pushing_sprite;

	public GameObject activate; // объект который мы активируем при нажатии на кнопку
	
	SpriteRenderer sprite;
	/// <summary>
	/// Saved in Awake so that OnMouseUp and CloseTab can restore the unpressed look.
	/// </summary>
	Sprite default_sprite;

	void Awake()
	{
		sprite = GetComponent<SpriteRenderer>();
		default_sprite = sprite.sprite;
	}

	void OnMouseDown()
	{
		// When no pressed sprite is set, the button keeps its look while held.
		if(pushing_sprite!=null)
			sprite.sprite = pushing_sprite;
	}

	void OnMouseUp()
	{
		// The sprite is restored before dispatch, so a handler that sets the sprite itself, such
		// as Tab, has the final say.
		sprite.sprite = default_sprite;
		SendMessage(button_function);
	}

	void Play()
	{
		// GameObject.Find only finds active objects, so an active object named Location must be in
		// the scene.
		GameObject.Find("Location").SendMessage("StartLevel");
	}

	void Settings()
	{
		activate.SetActive(true);
		transform.parent.gameObject.SetActive(false);
		// Pointing the new panel's Back button at this menu lets Back return here.
		activate.transform.FindChild("Back").GetComponent<MenuButton>().activate = transform.parent.gameObject;

		// The checkmarks are synced with the stored flags; a missing key reads as 0, so both show
		// as off on first run.
		if(PlayerPrefs.GetInt("Sounds")==1)
			activate.transform.FindChild("Sounds").FindChild("Enabled").gameObject.SetActive(true);
		else
			activate.transform.FindChild("Sounds").FindChild("Enabled").gameObject.SetActive(false);

		if(PlayerPrefs.GetInt("Effects")==1)
			activate.transform.FindChild("Effects").FindChild("Enabled").gameObject.SetActive(true);
		else
			activate.transform.FindChild("Effects").FindChild("Enabled").gameObject.SetActive(false);
	}
	void About()
	{
		// Passes this button along as the message argument.
		Camera.main.SendMessage("Gears_rotate", this);
	}
	void Back()
	{
		// Here `activate` is the panel assigned by whichever Settings or Help call opened this
		// one.
		activate.SetActive(true);
		transform.parent.gameObject.SetActive(false);
	}
	void Sounds()
	{
		// The flag and the checkmark flip together, and the main camera's audio stops or plays to
		// match.
		if(PlayerPrefs.GetInt("Sounds")==1)
		{
			transform.FindChild("Enabled").gameObject.SetActive(false);
			PlayerPrefs.SetInt("Sounds", 0);
			Camera.main.audio.Stop();
		}
		else
		{
			transform.FindChild("Enabled").gameObject.SetActive(true);
			PlayerPrefs.SetInt("Sounds", 1);
			Camera.main.audio.Play();
		}
	}
	void Effects()
	{
		// Same toggle as Sounds, for the Effects key, with no audio change.
		if(PlayerPrefs.GetInt("Effects")==1)
		{
			transform.FindChild("Enabled").gameObject.SetActive(false);
			PlayerPrefs.SetInt("Effects", 0);
		}
		else
		{
			transform.FindChild("Enabled").gameObject.SetActive(true);
			PlayerPrefs.SetInt("Effects", 1);
		}
	}
	void Help()
	{
		activate.SetActive(true);
		transform.parent.gameObject.SetActive(false);
		activate.transform.FindChild("Back").GetComponent<MenuButton>().activate = transform.parent.gameObject;

		// Selects Tab1 so that help always opens on the first tab.
		activate.transform.FindChild("Panel").FindChild("Tab1").SendMessage("Tab");
	}

	void Tab()
	{
		// All three tabs are closed first, this one included, so afterwards only this tab is open
		// and pressed.
		transform.parent.FindChild("Tab1").SendMessage("CloseTab") ;
		transform.parent.FindChild("Tab2").SendMessage("CloseTab");
		transform.parent.FindChild("Tab3").SendMessage("CloseTab");

		activate.SetActive(true);

		sprite.sprite = pushing_sprite;
	}

	void CloseTab()
	{
		// Hides this tab's Data child and restores the unpressed sprite.
		transform.FindChild("Data").gameObject.SetActive(false);
		sprite.sprite = default_sprite;
	}

	void VK()
	{
		string link = "https://play.google.com/store/apps/details?id=com.Torlania.GodsEnergy";
		string name = "God's energy | Энергия Бога";
		string description = "Воспользуйся силой молний, чтобы сокрушить все на своем пути!";     
		string image = "https://pbs.twimg.com/media/BwlT4mSCIAApkCC.png:large";
		// The share URL is built by plain concatenation of the store link, title, description and
		// image.
		Application.OpenURL("http://m.vk.com/share.php?url=" + link + "&title=" + name + "&description=" + description + "&image=" + image);
	}
	void Facebook()
	{
		string link = "https://play.google.com/store/apps/details?id=com.Torlania.GodsEnergy";
		string name = "God's energy";
		string description = "Take advantage of the power of lightning to destroy everything on your path!";
		string image = "https://pbs.twimg.com/media/BwlT4mSCIAApkCC.png:large";
		Application.OpenURL("https://www.facebook.com/sharer.php?u=" + link + "&title=" + name + "&description=" + description + "&image=" + image);
	}
	void Twitter()
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" +
		                    "https://play.google.com/store/apps/details?id=com.Torlania.GodsEnergy");
	}
	void Google()
	{
		Application.OpenURL("https://plusone.google.com/_/+1/confirm?url=" +
		                    "https://play.google.com/store/apps/details?id=com.Torlania.GodsEnergy");
	}

	void Liderboard()
	{
		// When not signed in, it authenticates first and shows the leaderboard only if sign-in
		// succeeds; a failed sign-in shows nothing.
		if(!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(delegate (bool success) 
			                              {
				if(success)
					Social.ShowLeaderboardUI();
			});
		}
		else
			Social.ShowLeaderboardUI();
	}
	void Achievements()
	{
		// Follows the same sign-in flow as Liderboard.
		if(!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(delegate (bool success) 
			                              {
				if(success)
					Social.ShowAchievementsUI();
			});
		}
		else
			Social.ShowAchievementsUI();
	}
}
