/// <summary>
/// Ids of the localized texts, each equal to its own name.
/// </summary>
public static class LString
{
    /// <summary>
    /// LocalizationManager.GetText looks up each value as the id of a node in
    /// Resources/Localization.xml. When no node has that id, it returns the value unchanged, so a
    /// mistyped id shows on screen as this raw text instead of failing.
    /// </summary>
    public const string PLAY = "PLAY";
    public const string MAP = "MAP";
    public const string STAGE = "STAGE";
    public const string SETTINGS = "SETTINGS";
    public const string QUIT = "QUIT";
    public const string AREYOUSURE = "AREYOUSURE";
    public const string GARAGE = "GARAGE";
    public const string RATEUS = "RATEUS";
    public const string LIKEIT = "LIKEIT";
    public const string GIVEUS5 = "GIVEUS5";
    public const string INTRO = "INTRO";
    public const string OUTRO = "OUTRO";
    public const string SKIP = "SKIP";
    public const string ENDGAME = "ENDGAME";
    public const string END = "END";
    public const string NEXTIN = "NEXTIN";
    /// <summary>
    /// The string value is the key, not the constant's name. Renaming a constant changes nothing at
    /// run time, but changing a value needs the same change to the node's id in the XML.
    /// </summary>
    public const string DAILYBONUSNOTIFICATION = "DAILYBONUSNOTIFICATION";
    public const string DONTMISSTHECHANCE = "DONTMISSTHECHANCE";
    public const string DAILYBONUS = "DAILYBONUS";
    public const string WALLETOFCOIN = "WALLETOFCOIN";
    public const string BAGOFCOIN = "BAGOFCOIN";
    public const string LOADOFCOIN = "LOADOFCOIN";
    public const string COINDOUBLER = "COINDOUBLER";
    public const string COINDOUBLERDESCRIPTION = "COINDOUBLERDESCRIPTION";
    public const string SHOP = "SHOP";
    public const string COLLECT = "COLLECT";
    public const string PURCHASED = "PURCHASED";
    /// <summary>
    /// The numbered ids here, like RESULT_1 to RESULT_4 and FAIL_1 to FAIL_3, are separate keys
    /// that nothing in this class counts. Adding one means adding both a constant and a node with
    /// that id.
    /// </summary>
    public const string TURBO_INSTR_1 = "TURBO_INSTR_1";
    public const string TURBO_INSTR_2 = "TURBO_INSTR_2";
    public const string TURBO_INSTR_3 = "TURBO_INSTR_3";
    public const string STAGE_COMPLETED = "STAGE_COMPLETED";
    public const string RESULT_1 = "RESULT_1";
    public const string RESULT_2 = "RESULT_2";
    public const string RESULT_3 = "RESULT_3";
    public const string RESULT_4 = "RESULT_4";
    public const string VIEWADTORECEIVEREWARD = "VIEWADTORECEIVEREWARD";
    public const string PAUSE = "PAUSE";
    public const string RESTART = "RESTART";
    public const string RESUME = "RESUME";
    public const string FAIL_1 = "FAIL_1";
    public const string FAIL_2 = "FAIL_2";
    public const string FAIL_3 = "FAIL_3";
}
