/// <summary>
/// Screens, one per UiCtrl subclass of the same name. The names are parsed from guide data.
/// </summary>
public enum UiId
{
    Invalid,
    UIInGameResultUi,
    UISectionCharacterManagement,
    UISectionClubProfileManagement,
    UISectionLiveManagement,
    UISectionMainManagement,
    UISectionMissionManagement,
    UISectionOptionManagement,
    UISectionSMatchingManagement,
    UISectionSeasonManagement,
    UISectionShopManagement,
    UISectionSocialManagement,
    UISectionTeamManagement,
    UISectionUpgradeManagement,
    UISectionUserProfileManagement,
}
