using UnityEngine;

/// <summary>
/// The clan study (donation) panel: labels for the clan level, progress and member caps,
/// input[0] the amount to donate, bar[0] the progress to the next level.
/// </summary>
public class clan_study_list : MonoBehaviour {
	public UILabel[] label;
	public UIInput[] input;
	public UIProgressBar[] bar;
}
