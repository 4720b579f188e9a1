/*
 * Runs the in-game control settings and the rating prompts. It keeps the chosen control mode,
 * joystick or touch, in step with the two toggles and the saved preference. It also opens the
 * store rating page or a native rate dialog for the store set in packagesManager. Consumables and
 * Score start at zero on each Awake.
 */
using UnityEngine;

public class GameUi_Manager : MonoBehaviour {

	[Header("References")]
	public PackagesManager packagesManager;
	public Audio_Manager audio_Manager;

	[Header("Main Guis")]
	public Game_Gui game_Gui;

	public bool useJoystick { get; set; }
	public int Consumables { get; set; }
	public int Score { get; set; }

	void Awake()
	{
		Consumables = 0;
		Score = 0;
	}

	void Start()
	{
		// The toggles are restored from the saved value before the listeners are attached. This
		// way, restoring them at start neither plays the click sound nor saves the choice again.
		InitToggles ();

		game_Gui.joystick_Toggle.onValueChanged.AddListener (delegate(bool status) {
			UseJoyStick (status);
			audio_Manager.MenuClick ();
		});
		game_Gui.touch_Toggle.onValueChanged.AddListener (delegate(bool status) {
			UseTouch (status);
			audio_Manager.MenuClick ();
		});
	}

	void InitToggles()
	{
		// A saved value other than "Joystick" or "Touch" changes nothing: useJoystick stays false
		// and neither toggle is switched on.
		string input = PlayerPrefs_Settings.LoadTouchInput ();
		if (input.Equals ("Joystick")) {
			useJoystick = true;
			game_Gui.joysticksParent.SetActive (true);
			game_Gui.joystick_Toggle.isOn = true;
		} else if (input.Equals ("Touch")) {
			useJoystick = false;
			game_Gui.joysticksParent.SetActive (false);
			game_Gui.touch_Toggle.isOn = true;
		}
	}

	void UseJoyStick(bool status)
	{
		// Only the switch-on event acts; switch-off is ignored. The joystick and boost controls
		// are reset so no input state carries over into the new mode.
		if (status) {
			useJoystick = true;
			game_Gui.joysticksParent.SetActive (true);
			game_Gui.joystick.joystickMovement.Reset ();
			game_Gui.boost.Reset ();


			PlayerPrefs_Settings.SaveTouchInput ("Joystick");
		}
	}

	void UseTouch(bool status)
	{
		if(status)
		{
			useJoystick = false;
			game_Gui.joysticksParent.SetActive (false);
			game_Gui.joystick.joystickMovement.Reset ();
			game_Gui.boost.Reset ();

			PlayerPrefs_Settings.SaveTouchInput ("Touch");
		}
	}

	public void Rate()
	{
		// Any other store value opens nothing.
		if (packagesManager.whichStore == App_Stores.Amazon) {
			Application.OpenURL (packagesManager.AmazonUrlRate);
		} else if (packagesManager.whichStore == App_Stores.Google) {
			Application.OpenURL (packagesManager.GoogleUrlRate);
		} else if (packagesManager.whichStore == App_Stores.IOS) {
			Application.OpenURL (packagesManager.IOSUrlRate);
		}
	}

	public void OpenRatePopUp(int length)
	{
		// Shown only from length game_Gui.length onward, and only while the saved flag allows it.
		if (length >= game_Gui.length && PlayerPrefs_Settings.LoadShowRatePopUp ()) {
			NativeRatePopUp ();
		}
	}

	void NativeRatePopUp()
	{
		// The url stays empty unless the store is Amazon or Google. IOSUrlRate is passed
		// separately as the Apple id.
		string url = string.Empty;
		if (packagesManager.whichStore == App_Stores.Amazon) {
			url = packagesManager.AmazonUrlRate;
		} else if (packagesManager.whichStore == App_Stores.Google) {
			url = packagesManager.GoogleUrlRate;
		}

		MobileNativeRateUs rateUs = new MobileNativeRateUs (
				"Do you Like this Game?",
				"Please take a moment to rate it.\nThank you!",
				"Rate App",
				"Later",
				"No,Thanks"
			);
		rateUs.SetAndroidAppUrl (url);
		rateUs.SetAppleId (packagesManager.IOSUrlRate);

		rateUs.OnComplete += OnRatePopUpClose;
		rateUs.Start ();
	}

	void OnRatePopUpClose(MNDialogResult result)
	{
		// Rated and declined both clear the saved flag, which stops later prompts. Later keeps the
		// flag, so OpenRatePopUp can ask again.
		switch (result) 
		{
		case MNDialogResult.RATED:
			CustomEventsManager.Send_RatePopUpPanel (PopUpRatePanelState.YES);
			PlayerPrefs_Settings.SaveCanShowRatePopUp (false);
			break;
			
		case MNDialogResult.REMIND:
			CustomEventsManager.Send_RatePopUpPanel (PopUpRatePanelState.LATER);
			break;
			
		case MNDialogResult.DECLINED:
			CustomEventsManager.Send_RatePopUpPanel (PopUpRatePanelState.NO);
			PlayerPrefs_Settings.SaveCanShowRatePopUp (false);
			break;
		}
	}

	public void MessagePopUp()
	{
		MobileNativeMessage message = new MobileNativeMessage(" Not Available !", "Coming Soon !");
		message.OnComplete += OnMessageClose;
	}

	void OnMessageClose()
	{
	}
}
