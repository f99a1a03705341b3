/*
 * Sends game events to Fabric Answers as custom events. Awake subscribes the listeners to
 * EventManager keys, then builds a shared dictionary of mandatory parameters holding the player's
 * hard-currency experiment group. Each listener casts the incoming arguments to its expected type
 * and logs an event name built from them. Some listeners pass the shared dictionary as it is;
 * others build a new dictionary and append the mandatory entries to it. The two first-upgrade
 * listeners unsubscribe after their first call, so each logs once per instance.
 */
using System.Collections.Generic;
using Fabric.Answers;
using UnityEngine;
using UnityEngine.Purchasing;

public class AnalyticsController : MonoBehaviour {

	Dictionary<string, object> mandatoryCustomEventParams;

	void Awake () 
	{
		ListenForEvents();

		InitialiseMandatoryCustomEventParameters();
	}

	void InitialiseMandatoryCustomEventParameters()
	{
		// The dictionary is filled once here, so the experiment group is read at Awake and is not
		// refreshed for later events.
		mandatoryCustomEventParams = new Dictionary<string, object>();
		mandatoryCustomEventParams.Add("Hard_Currency_Experiment_Group", ExperimentsController.CurrentHardCurrencyExperimentData.Group);
	}

	/// <summary>
	/// Adds the mandatory entries into the given dictionary and returns that same object, leaving
	/// the shared dictionary unchanged. Dictionary.Add throws on a duplicate key, so event-specific
	/// keys must not reuse a mandatory key name.
	/// </summary>
	Dictionary<string, object> AppendMandatoryCustomEventParameters(Dictionary<string, object> eventSpecificParameters)
	{
		foreach(KeyValuePair<string, object> mandatoryParam in mandatoryCustomEventParams)
		{
			eventSpecificParameters.Add(mandatoryParam.Key, mandatoryParam.Value);
		}
		return eventSpecificParameters;
	}

	void ListenForEvents()
	{
		EventManager.StartListening(GameController.sessionStartedEventKey, SessionStartedListener);
		EventManager.StartListening("TutorialStageStarted", TutorialStageStarted);
		EventManager.StartListening("FirstStadiumUpgradeEvent", FirstStadiumUpgrade);
		EventManager.StartListening("FirstUpgradePostTut", FirstUpgradeItem);
		EventManager.StartListening(AdvertController.videoAdInteractionEventKey, VideoAdInteractionListener);
		EventManager.StartListening("InAppPurchaseInteractionEventKey", InAppPurchaseInteractionListener);
		EventManager.StartListening(CurrencyController.hardCurrencySpentEventKey, HardCurrencySpentListener);
		EventManager.StartListening("PrestigeEventKey", PrestigeListener);
		EventManager.StartListening("StadiumUpgrade", StadiumUpgradeListener);
	}

	void SessionStartedListener(EventManager.BaseEventArgs baseEventArgs)
	{
		Answers.LogCustom("SessionStarted", mandatoryCustomEventParams);
	}

	void TutorialStageStarted(EventManager.BaseEventArgs baseEventArgs)
	{
		// The event name is the stage title followed by "Started". The cast expects this key to be
		// raised only with EventArgsTutorialStageStarted.
		EventArgsTutorialStageStarted eventArgs = baseEventArgs as EventArgsTutorialStageStarted;

		Answers.LogCustom(eventArgs.StageTitle + "Started", mandatoryCustomEventParams);
	}

	void FirstUpgradeItem(EventManager.BaseEventArgs baseEventArgs)
	{
		Answers.LogCustom("FirstUpgradePostTut", mandatoryCustomEventParams);
		EventManager.StopListening("FirstUpgradePostTut", FirstUpgradeItem);
	}
	
	void FirstStadiumUpgrade(EventManager.BaseEventArgs baseEventArgs)
	{
		Answers.LogCustom("FirstStadiumUpgrade", mandatoryCustomEventParams);
		EventManager.StopListening("FirstStadiumUpgradeEvent", FirstStadiumUpgrade);
	}

	void VideoAdInteractionListener(EventManager.BaseEventArgs baseEventArgs)
	{
		EventArgsVideoAdInteraction eventArgs = baseEventArgs as EventArgsVideoAdInteraction;

		// The name joins the interaction, the advert type and "Video": ViewComplete with
		// PassiveAdvert gives "ViewCompletePassiveAdvertVideo".
		Answers.LogCustom(eventArgs.Interaction.ToString() + eventArgs.AdvertType.ToString() + "Video", mandatoryCustomEventParams);
	}

	void InAppPurchaseInteractionListener(EventManager.BaseEventArgs baseEventArgs)
	{
		EventArgsInAppPurchaseInteraction eventArgs = baseEventArgs as EventArgsInAppPurchaseInteraction;
		Product product = eventArgs.Product;
		// A null Error marks success; otherwise the error is attached under "Error" before the
		// mandatory entries are appended.
		bool success = eventArgs.Error == null ? true : false;

		Dictionary<string, object> additionalEventParams = new Dictionary<string, object>();

		if(!success)
			additionalEventParams.Add("Error", eventArgs.Error);

		additionalEventParams = AppendMandatoryCustomEventParameters(additionalEventParams);

		if(success)
		{
			// The product id follows the prefix directly, with no separator.
			Answers.LogCustom("Purchased" + product.definition.id, additionalEventParams);
		}else{
			Answers.LogCustom("Failed Purchase" + product.definition.id, additionalEventParams);
		}
	}

	void HardCurrencySpentListener(EventManager.BaseEventArgs baseEventArgs)
	{
		EventArgsHardCurrencySpent eventArgs = baseEventArgs as EventArgsHardCurrencySpent;

		Dictionary<string, object> additionalEventParams = new Dictionary<string, object>();
		// WalletSize is the balance after the deduction, because RemoveHardCurrency raises this
		// event once hardCurrency is already reduced.
		additionalEventParams.Add("WalletSize", eventArgs.WalletSize);
		additionalEventParams.Add("Cost", eventArgs.TransactionCost);

		additionalEventParams = AppendMandatoryCustomEventParameters(additionalEventParams);

		Answers.LogCustom("HardCurrencySpent", additionalEventParams);
	}

	void PrestigeListener(EventManager.BaseEventArgs baseEventArgs)
	{
		EventArgsPrestige eventArgs = baseEventArgs as EventArgsPrestige;

		Dictionary<string, object> additionalEventParams = new Dictionary<string, object>();
		additionalEventParams.Add("InvestorsPrior", eventArgs.InvestorsPrior);
		additionalEventParams.Add("InvestorsAdded", eventArgs.InvestorsAdded);

		// Only the two investor values are sent here; the mandatory entries are not appended.
		Answers.LogCustom("Prestige", additionalEventParams);
	}

	void StadiumUpgradeListener(EventManager.BaseEventArgs baseEventArgs)
	{
		EventArgsStadiumUpgrade eventArgs = baseEventArgs as EventArgsStadiumUpgrade;

		// The level follows an underscore, so level 3 logs "StadiumUpgrade_3".
		Answers.LogCustom("StadiumUpgrade_" + eventArgs.Level, mandatoryCustomEventParams);
	}
}
