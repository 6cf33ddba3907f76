/// <summary>
/// The tutorial steps, in the order the game plays them. TutorialController invokes the method
/// named after the current step; steps without a method (NONE, starting) only show their message.
/// </summary>
public enum tutorial
{
	NONE,
	starting,
	unlockFirstPlot,
	collect15Conins,
	potatoAutomation,
	collect30Conins,
	plant10Seeds,
	getUserName,
	exitPlantMode,
	collect150Coins,
	unlockSecondPlot,
	pumpItUp,
	collect500Coins,
	unlock3rdPlot,
	bonus,
	selectState,
	collect2ThCoin,
	onionAutomation,
	unlock5thPlot,
	harvest,
	rupeeUpgrade,
	showMessage
}
