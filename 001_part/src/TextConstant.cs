/*
 * Exposes the game's display texts as static read-only properties. Most of them pass one fixed key
 * to LocalizationManager.GetInstance.GetValue and return the result unchanged. Nothing is stored
 * in the class, so every read repeats the lookup. A caller that reads a property again sees
 * whatever the manager returns at that moment, while a caller that keeps the returned string keeps
 * the older text. Properties typed string[] split the looked-up text on ASCII commas and return a
 * new array on each read. A small group near the end calls a three-argument GetValue that receives
 * the display texts themselves instead of a key.
 */
using UnityEngine;

/// <summary>
/// Declared static, so it has no instances and no state, and every member is reached as
/// TextConstant.Name. The string literal inside each getter selects the entry, not the property
/// name. In most properties the two are spelled identically, so a search for either finds both.
/// </summary>
public static class TextConstant {
    /// <summary>
    /// Every getter here dereferences GetInstance and then calls GetValue with a literal. The
    /// getter does no checking or substitution, so whatever GetValue yields for the key reaches the
    /// caller unchanged.
    /// </summary>
    public static string StructureUpgrading {
        get {
            return LocalizationManager.GetInstance.GetValue("StructureUpgrading");
        }
    }
    /// <summary>
    /// Has its own key, separate from StructureUpgrading, so the two texts can differ in any
    /// language without one affecting the other.
    /// </summary>
    public static string StructureLimitLevel {
        get {
            return LocalizationManager.GetInstance.GetValue("StructureLimitLevel");
        }
    }
    /// <summary>
    /// The NotEnough properties that follow each use a distinct key per resource. A resource
    /// without its own property has no matching text here, and adding one means adding a property
    /// whose literal matches a key the manager can resolve.
    /// </summary>
    public static string NotEnoughMaterial {
        get {
            return LocalizationManager.GetInstance.GetValue("NotEnoughMaterial");
        }
    }
    public static string NotEnoughCoin
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("NotEnoughCoin");
        }
    }
    /// <summary>
    /// The key is the literal "NotEnoughDiamon" exactly as written. Lookup goes by this string
    /// alone, so changing its spelling here without changing the entry it is matched against
    /// selects a different entry.
    /// </summary>
    public static string NotEnoughDiamon
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("NotEnoughDiamon");
        }
    }
    /// <summary>
    /// Water and steam each get a separate key rather than one shared entry, so their texts are
    /// maintained as two independent entries.
    /// </summary>
    public static string NotEnoughWater
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("NotEnoughWater");
        }
    }
    public static string NotEnoughSteam
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("NotEnoughSteam");
        }
    }
    /// <summary>
    /// Uses the key "NotEnoughProsperity". NeedPropersity further down spells its key differently,
    /// so the two are unrelated lookups and must be edited separately.
    /// </summary>
    public static string NotEnoughProsperity
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("NotEnoughProsperity");
        }
    }
    /// <summary>
    /// The word order of this key differs from the NotEnough group above. The lookup depends only
    /// on the literal, so the naming pattern says nothing about which keys exist.
    /// </summary>
    public static string CurrExpNotEnough {
        get {
            return LocalizationManager.GetInstance.GetValue("CurrExpNotEnough");
        }
    }

    /// <summary>
    /// Each read calls GetValue again. Code that needs this text inside a loop can read it once
    /// into a local, which saves the repeated lookups and also fixes the text for the whole loop.
    /// </summary>
    public static string CanNotPutdown
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("CanNotPutdown");
        }
    }
    public static string ClickEquipIcon
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ClickEquipIcon");
        }
    }
    /// <summary>
    /// Mixed-case key with a lower-case prefix. The literal is passed unchanged, so any change to
    /// its casing is a change to the key that GetValue receives.
    /// </summary>
    public static string hint_Lackofconditions
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("hint_Lackofconditions");
        }
    }
    /// <summary>
    /// The key literal repeats the property name letter for letter, spelling included. Renaming
    /// only the property leaves the lookup untouched; editing only the literal changes which entry
    /// is read.
    /// </summary>
    public static string NotEnoughMaterailCreateBuildind {
        get {
            return LocalizationManager.GetInstance.GetValue("NotEnoughMaterailCreateBuildind");
        }
    }
    public static string BuildingIsLimit
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("BuildingIsLimit");
        }
    }
    public static string CannotSpeedUp
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("CannotSpeedUp");
        }
    }
    /// <summary>
    /// IsFull, BagIsFull and BagIsFullForMail read three different keys, so changing one text does
    /// not carry over to the other two.
    /// </summary>
    public static string IsFull
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("IsFull");
        }
    }
    public static string BagIsFull
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("BagIsFull");
        }
    }
    public static string BagIsFullForMail
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("BagIsFullForMail");
        }
    }
    public static string HeroStrengthAllNoEnough {
        get {
            return LocalizationManager.GetInstance.GetValue("HeroStrengthAllNoEnough");
        }
    }
    /// <summary>
    /// The whole name comes from the key, which is forwarded unchanged. No getter in the class
    /// builds a key from parts, so every text needs its full key written out.
    /// </summary>
    public static string MapcopyStrengthTuitu
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("MapcopyStrengthTuitu");
        }
    }
    /// <summary>
    /// The getter takes no arguments. If the text is meant to go alongside a count, the caller has
    /// to supply it, because nothing here inserts values.
    /// </summary>
    public static string MaxHeroCount {
        get
        {
            return LocalizationManager.GetInstance.GetValue("MaxHeroCount");
        }
    }
    /// <summary>
    /// Single literal key with no formatting. Any number shown with this text is formatted in by
    /// whoever reads the property, not by this getter.
    /// </summary>
    public static string XLevel {
        get
        {
            return LocalizationManager.GetInstance.GetValue("XLevel");
        }
    }
    /// <summary>
    /// The key names a null case, but the property adds no null of its own. It returns exactly what
    /// GetValue gives for "CombatArmyIsNull".
    /// </summary>
    public static string CombatArmyIsNull {
        get
        {
            return LocalizationManager.GetInstance.GetValue("CombatArmyIsNull");
        }
    }
    /// <summary>
    /// ArmyNeedBarracks and the barracks-prefixed properties further down read different keys. The
    /// shared word does not link their entries.
    /// </summary>
    public static string ArmyNeedBarracks {
        get {
            return LocalizationManager.GetInstance.GetValue("ArmyNeedBarracks");
        }
    }
    public static string CantEquipTwoHand {
        get
        {
            return LocalizationManager.GetInstance.GetValue("CantEquipTwoHand");
        }
    }
    /// <summary>
    /// Distinct from noherohousehint near the end of the class. Both are looked up independently,
    /// so keeping them consistent depends on the localization entries, not on this code.
    /// </summary>
    public static string NeedHeroHouse
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("NeedHeroHouse");
        }
    }
    public static string HeroBeUsed
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("HeroBeUsed");
        }
    }
    public static string HeroStateNone
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("HeroStateNone");
        }
    }

    /// <summary>
    /// StrengthIsFull, FullHeroStrength and hero_individual_strengthfullhint are three distinct
    /// keys. Which one a screen shows depends on which property it reads.
    /// </summary>
    public static string StrengthIsFull
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("StrengthIsFull");
        }
    }
    public static string NeedSelectHero
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("NeedSelectHero");
        }
    }
    /// <summary>
    /// The key is the short literal "CopySuc", matched as written.
    /// </summary>
    public static string CopySuc
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("CopySuc");
        }
    }
    /// <summary>
    /// The trailing 1 is part of the key string. No MapcopyPropertyTitle with another number is
    /// declared in this class, so that is the only one reachable here.
    /// </summary>
    public static string MapcopyPropertyTitle1
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("MapcopyPropertyTitle1");
        }
    }
    public static string MapcopyPropertyDesc
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("MapcopyPropertyDesc");
        }
    }
    /// <summary>
    /// Returns the raw looked-up text. The getter does no number substitution, so any figure
    /// displayed with it is added by the caller.
    /// </summary>
    public static string AttackPowerX
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("AttackPowerX");
        }
    }
    public static string GetHeroHint
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("GetHeroHint");
        }
    }
    public static string SoldierProperties
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("SoldierProperties");
        }
    }
    /// <summary>
    /// Splits the looked-up text on ',' to build the array. For example, the text "A,B,C" gives
    /// Length 3, with [1] equal to "B". Each read returns a newly allocated array, so writing into
    /// it changes nothing for other callers.
    /// </summary>
    public static string[] MapcopyState
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("MapcopyState").Split(',');
        }
    }
    /// <summary>
    /// String.Split keeps empty pieces, so the text "A,,C" yields three elements with [1] empty.
    /// The key prefix "Onook" differs in spelling from the "Onhook"/"onhook" keys further down, so
    /// these are separate lookups.
    /// </summary>
    public static string[] OnookState
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("OnookState").Split(',');
        }
    }
    /// <summary>
    /// A plain string stored under its own key. It shares the "Onook" prefix with OnookState but is
    /// not one of that array's comma-separated pieces.
    /// </summary>
    public static string OnookCancel
    {
       get
        {
            return LocalizationManager.GetInstance.GetValue("OnookCancel");
        }
    }
    /// <summary>
    /// DeletMail, DeletMailSucceed and DeletMailDefault are three independent keys. The suffixed
    /// variants are written out in full and are not built from DeletMail at runtime;
    /// mail_delmailtitle below is a fourth, unrelated key.
    /// </summary>
    public static string DeletMail
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("DeletMail");
        }
    }
    public static string DeletMailSucceed
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("DeletMailSucceed");
        }
    }
    public static string DeletMailDefault
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("DeletMailDefault");
        }
    }
    /// <summary>
    /// The key "StopFightStr" is passed as written, with the Str ending included.
    /// </summary>
    public static string StopFightStr
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("StopFightStr");
        }
    }
    /// <summary>
    /// Returns only the text. Any daily count the key name refers to is not computed here, and the
    /// getter has no parameter through which one could be passed.
    /// </summary>
    public static string TodayPiaoFuWuBoxGetCount
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("TodayPiaoFuWuBoxGetCount");
        }
    }
    public static string Salvaging
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("Salvaging");
        }
    }
    /// <summary>
    /// Failure and success use separate keys, and their casing differs ("Fightfail" against
    /// "FightSucceed"). Each literal is passed exactly as written.
    /// </summary>
    public static string FightfailShowAbs
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("FightfailShowAbs");
        }
    }
    public static string FightSucceedShowAbs
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("FightSucceedShowAbs");
        }
    }
    /// <summary>
    /// Starts with a capital O. onhookSucceedShowDoubleRewardsAbs near the end starts in lower case
    /// and is a different key, not a variant derived from this one.
    /// </summary>
    public static string OnhookSucceedShowAbs
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("OnhookSucceedShowAbs");
        }
    }
    /// <summary>
    /// Starts in lower case, unlike most keys in this region, and is distinct from CommonTitle.
    /// Nothing in the class maps one to the other.
    /// </summary>
    public static string commonTip
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("commonTip");
        }
    }
    /// <summary>
    /// The literal "TakOutHero" keeps the property's spelling exactly, so both names stay
    /// searchable together.
    /// </summary>
    public static string TakOutHero {
        get {
            return LocalizationManager.GetInstance.GetValue("TakOutHero");
        }
    }
    public static string CheckBuyItem {
        get {
            return LocalizationManager.GetInstance.GetValue("CheckBuyItem");
        }
    }
    /// <summary>
    /// Plain key lookup with no formatting. Any time or cost shown with this hint comes from the
    /// reader of the property.
    /// </summary>
    public static string StructureSpeedUpHint {
        get {
            return LocalizationManager.GetInstance.GetValue("StructureSpeedUpHint"); 
        }
    }
    public static string JiuguanRefresh {
        get {
            return LocalizationManager.GetInstance.GetValue("JiuguanRefresh");
        }
    }
    /// <summary>
    /// Unrelated in this code to adshint_itemspeeduphint and adshint_creatingspeeduphint; each is
    /// its own lookup.
    /// </summary>
    public static string ItemSpeedUp {
        get {
            return LocalizationManager.GetInstance.GetValue("ItemSpeedUp");
        }
    }
    /// <summary>
    /// ExtendBagGrids, extendstext and townhall_extendtext are three different keys fetched
    /// independently.
    /// </summary>
    public static string ExtendBagGrids {
        get {
            return LocalizationManager.GetInstance.GetValue("ExtendBagGrids");
        }
    }
    public static string FullHeroStrength {
        get
        {
            return LocalizationManager.GetInstance.GetValue("FullHeroStrength");
        }
    }
    /// <summary>
    /// The literal copies the property name's spelling, so a search for either one finds this pair.
    /// </summary>
    public static string UpdateLimiliTimeShop {
        get
        {
            return LocalizationManager.GetInstance.GetValue("UpdateLimiliTimeShop");
        }
    }
    /// <summary>
    /// ClazzLabel here and herohouse_clazzlabel further down are distinct keys. Changing one entry
    /// leaves the other label as it was.
    /// </summary>
    public static string ClazzLabel {
        get {
            return LocalizationManager.GetInstance.GetValue("ClazzLabel");
        }
    }
    public static string TypeLabel {
        get {
            return LocalizationManager.GetInstance.GetValue("TypeLabel");
        }
    }
    public static string BaseAttributeLabel {
        get {
            return LocalizationManager.GetInstance.GetValue("BaseAttributeLabel");
        }
    }
    /// <summary>
    /// The key mentions color, but this getter does no markup. Any coloring must already be in the
    /// looked-up text or be added by the caller.
    /// </summary>
    public static string GetPathTitleWithColor {
        get {
            return LocalizationManager.GetInstance.GetValue("GetPathTitleWithColor");
        }
    }
    /// <summary>
    /// CommonTitle, commonTip and title are three separate keys. Their similar names do not make
    /// them fall back on one another.
    /// </summary>
    public static string CommonTitle {
        get {
            return LocalizationManager.GetInstance.GetValue("CommonTitle");
        }
    }
    /// <summary>
    /// Split does not trim whitespace. The text "A, B" gives [0] "A" and [1] " B" with the leading
    /// space kept, so a translation with spaces after its commas carries those spaces into the
    /// elements.
    /// </summary>
    public static string[] HeroWorkStateDesc {
        get
        {
            return LocalizationManager.GetInstance.GetValue("HeroWorkStateDesc").Split(',');
        }
    }
    /// <summary>
    /// Text only. The number of heroes is not read or inserted by this getter.
    /// </summary>
    public static string HadHeroCount {
        get
        {
            return LocalizationManager.GetInstance.GetValue("HadHeroCount");
        }
    }
    public static string ExpAddWithEnter {
        get {
            return LocalizationManager.GetInstance.GetValue("ExpAddWithEnter");
        }
    }
    /// <summary>
    /// ItemIsProducing and ItemProduceNotOpen, like hint_producing and common_producing further
    /// down, are separate keys with no shared entry.
    /// </summary>
    public static string ItemIsProducing
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ItemIsProducing");
        }
    }
    public static string ItemProduceNotOpen {
        get {
            return LocalizationManager.GetInstance.GetValue("ItemProduceNotOpen");
        }
    }
    
    /// <summary>
    /// Each requirement message has its own key. This property does not know the required level; it
    /// only returns text.
    /// </summary>
    public static string NeedCitycenterLevel
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("NeedCitycenterLevel");
        }
    }
    public static string NeedPropersity
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("NeedPropersity");
        }
    }
    /// <summary>
    /// Despite the name, the getter does not produce null by itself. It returns whatever GetValue
    /// yields for the literal key "NullText", like every other property.
    /// </summary>
    public static string NullText
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("NullText");
        }
    }
    /// <summary>
    /// The key mixes capitals and underscores ("Upgrade_Cannot_State"). The literal is passed
    /// unchanged, so references elsewhere must match it exactly.
    /// </summary>
    public static string Upgrade_Cannot_State
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("Upgrade_Cannot_State");
        }
    }
    /// <summary>
    /// CurrlevelIsMax, levelUpItemNotEnough and CurrStarIsMax use inconsistent casing. Each key is
    /// matched by its own literal, so the casing of each must be kept as written.
    /// </summary>
    public static string CurrlevelIsMax
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("CurrlevelIsMax");
        }
    }
    public static string levelUpItemNotEnough
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("levelUpItemNotEnough");
        }
    }
    public static string CurrStarIsMax
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("CurrStarIsMax");
        }
    }
    /// <summary>
    /// A plain single-key lookup. Reading it repeatedly repeats the GetValue call each time.
    /// </summary>
    public static string PleaseWait {
        get
        {
            return LocalizationManager.GetInstance.GetValue("PleaseWait");
        }
    }
    /// <summary>
    /// If the looked-up text has no comma, Split returns a one-element array holding the whole
    /// text. Index 1 or higher then throws IndexOutOfRangeException, so indexing into this array
    /// depends on the text having enough commas.
    /// </summary>
    public static string[] ClazzDesc {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ClazzDesc").Split(',');
        }
    }
    /// <summary>
    /// A trailing comma adds a trailing empty element: "A,B," gives Length 3 with [2] empty.
    /// </summary>
    public static string[] personTypes {
        get {
            return LocalizationManager.GetInstance.GetValue("personTypes").Split(',');
        }
    }
    /// <summary>
    /// equipTypesDesc and equipTypesDesc_smithy are split from two different texts. Nothing here
    /// keeps their lengths or element orders in step with each other.
    /// </summary>
    public static string[] equipTypesDesc {
        get {
            return LocalizationManager.GetInstance.GetValue("equipTypesDesc").Split(',');
        }
    }
    public static string[] equipTypesDesc_smithy {
        get {
            return LocalizationManager.GetInstance.GetValue("equipTypesDesc_smithy").Split(',');
        }
    }
    /// <summary>
    /// Only the ASCII comma U+002C separates entries. A full-width comma in the text stays inside
    /// an element, so "A，B" yields a single element.
    /// </summary>
    public static string[] bodyEquipPosDes {
        get {
            return LocalizationManager.GetInstance.GetValue("bodyEquipPosDes").Split(',');
        }
    }
    /// <summary>
    /// Reading Length and then an element through two separate property reads does the lookup and
    /// the split twice. Keeping the array in a local avoids the extra work and the chance of the
    /// two reads disagreeing.
    /// </summary>
    public static string[] RolePropertyDesc {
        get {
            return LocalizationManager.GetInstance.GetValue("RolePropertyDesc").Split(',');
        }
    }
    /// <summary>
    /// NotFinishHint and the two Quest hints below read three keys. Choosing between them is up to
    /// the reading code; these getters do no state check.
    /// </summary>
    public static string NotFinishHint
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("NotFinishHint");
        }
    }
    public static string QuestHaveGetHint
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("QuestHaveGetHint");
        }
    }
    public static string QuestNeedFinishPreQuestHint
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("QuestNeedFinishPreQuestHint");
        }
    }
    /// <summary>
    /// Element order follows the order of names in the looked-up text, so element 0 is whatever
    /// comes before the first comma. Reordering the text shifts every index after the change.
    /// </summary>
    public static string[] NPCNAMES{
        get{
            return LocalizationManager.GetInstance.GetValue("NPCNAMES").Split(',');
        }
    }
    /// <summary>
    /// The CommHint_ prefix is part of each literal. Keys with a "commonhint_" or "common_" prefix
    /// are unrelated to these.
    /// </summary>
    public static string CommHint_Levelup
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("CommHint_Levelup");
        }
    }
    public static string CommHint_CreateOK {
        get {
            return LocalizationManager.GetInstance.GetValue("CommHint_CreateOK");
        }
    }
    /// <summary>
    /// Distinct from upgrade_openhint; the two are looked up independently.
    /// </summary>
    public static string openHint {
        get {
            return LocalizationManager.GetInstance.GetValue("openHint");
        }
    }
    /// <summary>
    /// The four carhint keys (trans, return, wait, bussiness_getting) are independent entries with
    /// no array form. Code choosing among them picks the property itself.
    /// </summary>
    public static string carhint_trans {
        get {
            return LocalizationManager.GetInstance.GetValue("carhint_trans");
        }
    }
    public static string carhint_return {
        get {
            return LocalizationManager.GetInstance.GetValue("carhint_return");
        }
    }
    public static string carhint_wait {
        get {
            return LocalizationManager.GetInstance.GetValue("carhint_wait");
        }
    }
    public static string carhint_bussiness_getting {
        get {
            return LocalizationManager.GetInstance.GetValue("carhint_bussiness_getting");
        }
    }
    /// <summary>
    /// stockhint and common_stocklable are separate keys, so the two texts can differ.
    /// </summary>
    public static string stockhint {
        get {
            return LocalizationManager.GetInstance.GetValue("stockhint");
        }
    }
    public static string hint_producing {
        get {
            return LocalizationManager.GetInstance.GetValue("hint_producing");
        }
    }
    /// <summary>
    /// The bare keys "title" and "content" carry no prefix. Other titles such as CommonTitle or
    /// taskui_title are separate keys, so changing this entry affects only readers of these two
    /// properties.
    /// </summary>
    public static string title {
        get {
            return LocalizationManager.GetInstance.GetValue("title");
        }
    }
    public static string content {
        get {
            return LocalizationManager.GetInstance.GetValue("content");
        }
    }

    /// <summary>
    /// The tab count follows the looked-up text. For example, "A,B,C,D" gives four elements, [0] to
    /// [3], and editing the commas changes Length.
    /// </summary>
    public static string[] bagtapnames {
        get {
            return LocalizationManager.GetInstance.GetValue("bagtapnames").Split(',');
        }
    }
    /// <summary>
    /// extendstext and bag_capacitylabel are plain lookups. Any capacity figure is not computed by
    /// this class.
    /// </summary>
    public static string extendstext {
        get {
            return LocalizationManager.GetInstance.GetValue("extendstext");
        }
    }
    public static string bag_capacitylabel {
        get {
            return LocalizationManager.GetInstance.GetValue("bag_capacitylabel");
        }
    }

    /// <summary>
    /// The four bank keys share the "bank" prefix, but each is looked up on its own. The prefix is
    /// only a naming convention and is not used by this code.
    /// </summary>
    public static string banktitle {
        get {
            return LocalizationManager.GetInstance.GetValue("banktitle");
        }
    }
    public static string banktakeout {
        get {
            return LocalizationManager.GetInstance.GetValue("banktakeout");
        }
    }
    public static string bankhadcoinslabel {
        get {
            return LocalizationManager.GetInstance.GetValue("bankhadcoinslabel");
        }
    }
    public static string banklimitlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("banklimitlabel");
        }
    }

    /// <summary>
    /// barrackstitle is a single string, unlike the split label arrays that follow it.
    /// </summary>
    public static string barrackstitle {
        get {
            return LocalizationManager.GetInstance.GetValue("barrackstitle");
        }
    }
    /// <summary>
    /// barrackspowerlabels, barracksdrilllabels, barracksproplabels and barrackshadlabels are four
    /// separate texts split independently. Each array's length comes from its own comma count;
    /// three commas give four elements.
    /// </summary>
    public static string[] barrackspowerlabels {
        get {
            return LocalizationManager.GetInstance.GetValue("barrackspowerlabels").Split(',');
        }
    }
    public static string[] barracksdrilllabels {
        get {
            return LocalizationManager.GetInstance.GetValue("barracksdrilllabels").Split(',');
        }
    }
    public static string[] barracksproplabels {
        get {
            return LocalizationManager.GetInstance.GetValue("barracksproplabels").Split(',');
        }
    }
    /// <summary>
    /// A button text fetched by a single key with no formatting.
    /// </summary>
    public static string barracksdrillbtn {
        get {
            return LocalizationManager.GetInstance.GetValue("barracksdrillbtn");
        }
    }
    public static string[] barrackshadlabels {
        get {
            return LocalizationManager.GetInstance.GetValue("barrackshadlabels").Split(',');
        }
    }
    /// <summary>
    /// Returns the label text only. The price itself is not read or formatted here.
    /// </summary>
    public static string barrackspricelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("barrackspricelabel");
        }
    }
    /// <summary>
    /// The casing of "barracksfightLimitHint" mixes lower and upper case. The literal must be
    /// matched as written.
    /// </summary>
    public static string barracksfightLimitHint {
        get {
            return LocalizationManager.GetInstance.GetValue("barracksfightLimitHint");
        }
    }
    public static string barracksinfo_title {
        get {
            return LocalizationManager.GetInstance.GetValue("barracksinfo_title");
        }
    }
    /// <summary>
    /// The parameterless Split(',') does not remove empty entries, so consecutive commas leave
    /// blanks. An entry left empty in the text therefore still holds its position in the array.
    /// </summary>
    public static string[] barracksinfo_soldiertypes {
        get {
            return LocalizationManager.GetInstance.GetValue("barracksinfo_soldiertypes").Split(',');
        }
    }

    /// <summary>
    /// herohouse_noherodestroy, herohouse_cannotdestroy and common_cannotdestroybuilding further
    /// down are distinct keys. None of them falls back to another.
    /// </summary>
    public static string herohouse_noherodestroy {
        get {
            return LocalizationManager.GetInstance.GetValue("herohouse_noherodestroy");
        }
    }
    public static string herohouse_cannotdestroy {
        get {
            return LocalizationManager.GetInstance.GetValue("herohouse_cannotdestroy");
        }
    }
    /// <summary>
    /// The title and hint for the same dialog come from two keys. Editing one does not change the
    /// other.
    /// </summary>
    public static string herohouse_destroyherotitle {
        get {
            return LocalizationManager.GetInstance.GetValue("herohouse_destroyherotitle");
        }
    }
    public static string herohouse_destroyherohint {
        get {
            return LocalizationManager.GetInstance.GetValue("herohouse_destroyherohint");
        }
    }
    /// <summary>
    /// The herohouse_ label keys are separate from ClazzLabel, personTypes and the other general
    /// labels above, even where the names overlap.
    /// </summary>
    public static string herohouse_clazzlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("herohouse_clazzlabel");
        }
    }
    public static string herohouse_persontypelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("herohouse_persontypelabel");
        }
    }
    public static string herohouse_levellabel {
        get {
            return LocalizationManager.GetInstance.GetValue("herohouse_levellabel");
        }
    }
    public static string herohouse_explabel {
        get {
            return LocalizationManager.GetInstance.GetValue("herohouse_explabel");
        }
    }
    public static string herohouse_titlelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("herohouse_titlelabel");
        }
    }
    public static string herohouse_herostatelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("herohouse_herostatelabel");
        }
    }
    public static string herohouse_expelherobtnlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("herohouse_expelherobtnlabel");
        }
    }

    /// <summary>
    /// The "commonhint_" prefix differs from the "common_" prefix of the following keys. Each
    /// literal is matched as a whole, so the prefix has no meaning in this code.
    /// </summary>
    public static string commonhint_buffspeedup {
        get {
            return LocalizationManager.GetInstance.GetValue("commonhint_buffspeedup");
        }
    }
    public static string common_getpathtitle {
        get {
            return LocalizationManager.GetInstance.GetValue("common_getpathtitle");
        }
    }
    /// <summary>
    /// The key is taken exactly as written, "common_notproducinghing", and must match the
    /// localization entry letter for letter.
    /// </summary>
    public static string common_notproducinghing {
        get {
            return LocalizationManager.GetInstance.GetValue("common_notproducinghing");
        }
    }
    public static string common_stocklable {
        get {
            return LocalizationManager.GetInstance.GetValue("common_stocklable");
        }
    }
    public static string common_sellcountlable {
        get {
            return LocalizationManager.GetInstance.GetValue("common_sellcountlable");
        }
    }
    public static string common_speeduptext {
        get {
            return LocalizationManager.GetInstance.GetValue("common_speeduptext");
        }
    }
    public static string common_noheroenterhint {
        get {
            return LocalizationManager.GetInstance.GetValue("common_noheroenterhint");
        }
    }
    public static string common_speciallabel {
        get {
            return LocalizationManager.GetInstance.GetValue("common_speciallabel");
        }
    }
    

    public static string common_cannotdestroybuilding {
        get {
            return LocalizationManager.GetInstance.GetValue("common_cannotdestroybuilding");
        }
    }

    /// <summary>
    /// Shares the "commonbtn_" prefix with commonbtn_ok and commonbtn_cancel near the end. Those
    /// call the three-argument GetValue with inline texts, while this one passes a key.
    /// </summary>
    public static string commonbtn_offlinerewardtitle {
        get {
            return LocalizationManager.GetInstance.GetValue("commonbtn_offlinerewardtitle");
        }
    }
    public static string common_capacity {
        get {
            return LocalizationManager.GetInstance.GetValue("common_capacity");
        }
    }
    public static string common_carstatu {
        get {
            return LocalizationManager.GetInstance.GetValue("common_carstatu");
        }
    }
    public static string common_viewbtntext {
        get {
            return LocalizationManager.GetInstance.GetValue("common_viewbtntext");
        }
    }
    public static string common_producing {
        get {
            return LocalizationManager.GetInstance.GetValue("common_producing");
        }
    }
    public static string common_stopproduce {
        get {
            return LocalizationManager.GetInstance.GetValue("common_stopproduce");
        }
    }
    /// <summary>
    /// common_destroybuildhinttitle and common_destroybuildhintcontext are a title and body fetched
    /// separately. A dialog built from them performs two lookups.
    /// </summary>
    public static string common_destroybuildhinttitle {
        get {
            return LocalizationManager.GetInstance.GetValue("common_destroybuildhinttitle");
        }
    }
    public static string common_destroybuildhintcontext {
        get {
            return LocalizationManager.GetInstance.GetValue("common_destroybuildhintcontext");
        }
    }
    public static string common_hint_gettitle {
        get {
            return LocalizationManager.GetInstance.GetValue("common_hint_gettitle");
        }
    }
    public static string common_hint_diamond {
        get {
            return LocalizationManager.GetInstance.GetValue("common_hint_diamond");
        }
    }
    public static string common_submenu_speeduplabel {
        get {
            return LocalizationManager.GetInstance.GetValue("common_submenu_speeduplabel");
        }
    }
    /// <summary>
    /// common_hour, common_min and common_sec return unit texts only. No getter here takes a value,
    /// so building a duration such as 1 hour 5 minutes is the caller's job, as is choosing between
    /// these and common_hourmin, common_mins or common_secformat.
    /// </summary>
    public static string common_hour {
        get {
            return LocalizationManager.GetInstance.GetValue("common_hour");
        }
    }
    public static string common_min {
        get {
            return LocalizationManager.GetInstance.GetValue("common_min");
        }
    }
    public static string common_sec {
        get {
            return LocalizationManager.GetInstance.GetValue("common_sec");
        }
    }
    public static string common_hourmin {
        get {
            return LocalizationManager.GetInstance.GetValue("common_hourmin");
        }
    }
    public static string common_mins {
        get {
            return LocalizationManager.GetInstance.GetValue("common_mins");
        }
    }
    public static string common_secformat {
        get {
            return LocalizationManager.GetInstance.GetValue("common_secformat");
        }
    }
    /// <summary>
    /// common_guidecancelsafe and common_guidefight are plain key lookups with no parameters.
    /// </summary>
    public static string common_guidecancelsafe {
        get {
            return LocalizationManager.GetInstance.GetValue("common_guidecancelsafe");
        }
    }
    public static string common_guidefight {
        get {
            return LocalizationManager.GetInstance.GetValue("common_guidefight");
        }
    }
    public static string common_openstructuretitle {
        get {
            return LocalizationManager.GetInstance.GetValue("common_openstructuretitle");
        }
    }
    public static string common_valueunity {
        get {
            return LocalizationManager.GetInstance.GetValue("common_valueunity");
        }
    }


    /// <summary>
    /// The upgrade_ keys that follow are single strings even where several may appear together. A
    /// screen that fills many of them makes one GetValue call per property read.
    /// </summary>
    public static string upgrade_itemcapacityhint {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_itemcapacityhint");
        }
    }
    public static string upgrade_goldcapacityhint {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_goldcapacityhint");
        }
    }
    public static string upgrade_soldiercounthint {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_soldiercounthint");
        }
    }
    /// <summary>
    /// Returns text only. No ratio or color value is computed here, whatever the key name says.
    /// </summary>
    public static string upgrade_colorpurpleratio {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_colorpurpleratio");
        }
    }
    public static string upgrade_townhallunlockhint {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_townhallunlockhint");
        }
    }
    public static string upgrade_soldiercountlimtchange {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_soldiercountlimtchange");
        }
    }
    public static string upgrade_candrillsoldierlevelhint {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_candrillsoldierlevelhint");
        }
    }
    public static string upgrade_recoverstrengthhint {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_recoverstrengthhint");
        }
    }
    public static string upgrade_openhint {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_openhint");
        }
    }
    public static string upgrade_upgradehint {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_upgradehint");
        }
    }
    /// <summary>
    /// The current and next level labels are separate keys. Neither includes a level number
    /// supplied by this code.
    /// </summary>
    public static string upgrade_currentlevellabel {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_currentlevellabel");
        }
    }
    public static string upgrade_nextlevellabel {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_nextlevellabel");
        }
    }
    public static string upgrade_needlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_needlabel");
        }
    }
    public static string upgrade_explendlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("upgrade_explendlabel");
        }
    }

    /// <summary>
    /// Only the hint text is returned. The depot's capacity is not read here.
    /// </summary>
    public static string builddepot_capacityhint {
        get {
            return LocalizationManager.GetInstance.GetValue("builddepot_capacityhint");
        }
    }
    public static string builddepot_title {
        get {
            return LocalizationManager.GetInstance.GetValue("builddepot_title");
        }
    }
    /// <summary>
    /// The number of elements is set by the looked-up text, not by code. "A,B" gives two and
    /// "A,B,C" gives three, so a translation that adds or drops a comma changes Length.
    /// </summary>
    public static string[] builddepot_tabsTitle {
        get {
            return LocalizationManager.GetInstance.GetValue("builddepot_tabsTitle").Split(',');
        }
    }

    /// <summary>
    /// The museum_ keys are looked up one at a time. Any counts named by museum_rewardedcounthint
    /// or museum_hadtypecounthint are not computed here.
    /// </summary>
    public static string museum_title {
        get {
            return LocalizationManager.GetInstance.GetValue("museum_title");
        }
    }
    public static string museum_norewardhint {
        get {
            return LocalizationManager.GetInstance.GetValue("museum_norewardhint");
        }
    }
    public static string museum_rewardedcounthint {
        get {
            return LocalizationManager.GetInstance.GetValue("museum_rewardedcounthint");
        }
    }
    public static string museum_hadtypecounthint {
        get {
            return LocalizationManager.GetInstance.GetValue("museum_hadtypecounthint");
        }
    }
    public static string museum_rewardtext {
        get {
            return LocalizationManager.GetInstance.GetValue("museum_rewardtext");
        }
    }

    /// <summary>
    /// herolist_statereset and herolist_statework below are separate keys from the comma-split
    /// HeroWorkStateDesc array. Nothing ties the two sources together.
    /// </summary>
    public static string herolist_title {
        get {
            return LocalizationManager.GetInstance.GetValue("herolist_title");
        }
    }
    public static string herolist_statereset {
        get {
            return LocalizationManager.GetInstance.GetValue("herolist_statereset");
        }
    }
    public static string herolist_statework {
        get {
            return LocalizationManager.GetInstance.GetValue("herolist_statework");
        }
    }
    public static string herolist_btnaddstrength {
        get {
            return LocalizationManager.GetInstance.GetValue("herolist_btnaddstrength");
        }
    }
    public static string herolist_speciallabel {
        get {
            return LocalizationManager.GetInstance.GetValue("herolist_speciallabel");
        }
    }
    /// <summary>
    /// A fresh array is returned per read. Assigning herolist_tablabels[0] changes only the copy
    /// just returned, and the next read splits the looked-up text again.
    /// </summary>
    public static string[] herolist_tablabels {
        get {
            return LocalizationManager.GetInstance.GetValue("herolist_tablabels").Split(',');
        }
    }

    /// <summary>
    /// hero_individual_tablabels and hero_individual_partylabels are split separately, so each
    /// array's length follows its own text.
    /// </summary>
    public static string[] hero_individual_tablabels {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_tablabels").Split(',');
        }
    }
    public static string hero_individual_quickequip {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_quickequip");
        }
    }
    public static string[] hero_individual_partylabels {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_partylabels").Split(',');
        }
    }
    public static string hero_individual_strengthfullhint {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_strengthfullhint");
        }
    }
    public static string hero_individual_equiplabel {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_equiplabel");
        }
    }
    public static string hero_individual_attributelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_attributelabel");
        }
    }
    public static string hero_individual_basicattributelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_basicattributelabel");
        }
    }
    public static string hero_individual_speciallabel {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_speciallabel");
        }
    }
    public static string hero_individual_skilllabel {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_skilllabel");
        }
    }
    /// <summary>
    /// Separate from RolePropertyDesc above. Pairing an attribute name in one array with a
    /// description in the other by index holds only if both texts list their entries in the same
    /// order.
    /// </summary>
    public static string[] hero_individual_attributeNames {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_attributeNames").Split(',');
        }
    }
    public static string hero_individual_upgradebtnname {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_upgradebtnname");
        }
    }
    /// <summary>
    /// hero_individual_breaklabel and hero_individual_breakbtnlabel are two keys. The button text
    /// is not derived from the label.
    /// </summary>
    public static string hero_individual_breaklabel {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_breaklabel");
        }
    }
    public static string hero_individual_breakbtnlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_breakbtnlabel");
        }
    }
    
    /// <summary>
    /// The three skillinfo label keys differ only in their last word (buff, normal, equip). Each is
    /// a distinct lookup.
    /// </summary>
    public static string hero_individual_skillinfo_bufflabel {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_skillinfo_bufflabel");
        }
    }
    public static string hero_individual_skillinfo_normallabel {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_skillinfo_normallabel");
        }
    }
    public static string hero_individual_skillinfo_equiplabel {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_individual_skillinfo_equiplabel");
        }
    }

    /// <summary>
    /// hero_equip_wear and hero_equip_takeoff are fetched separately. Toggling between them is done
    /// by reading the other property, since neither takes a state.
    /// </summary>
    public static string hero_equip_wear {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_equip_wear");
        }
    }
    public static string hero_equip_takeoff {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_equip_takeoff");
        }
    }
    public static string hero_equip_nonehint {
        get {
            return LocalizationManager.GetInstance.GetValue("hero_equip_nonehint");
        }
    }

    public static string smithy_title {
        get {
            return LocalizationManager.GetInstance.GetValue("smithy_title");
        }
    }
    public static string smithy_needexplainlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("smithy_needexplainlabel");
        }
    }
    /// <summary>
    /// smithy_tablabels and smithy_togglelabels are two arrays split from two texts. Their lengths
    /// are independent of each other.
    /// </summary>
    public static string[] smithy_tablabels {
        get {
            return LocalizationManager.GetInstance.GetValue("smithy_tablabels").Split(',');
        }
    }
    public static string[] smithy_togglelabels {
        get {
            return LocalizationManager.GetInstance.GetValue("smithy_togglelabels").Split(',');
        }
    }
    /// <summary>
    /// The key has a capital D ("smithy_Description"), unlike the other smithy_ keys. The literal
    /// is passed as written.
    /// </summary>
    public static string smithy_Description {
        get {
            return LocalizationManager.GetInstance.GetValue("smithy_Description");
        }
    }

    /// <summary>
    /// speedupandenter_enter, speedupandenter_adsspeeduptext and speedupandenter_speeduptext share
    /// a prefix but are three separate entries.
    /// </summary>
    public static string speedupandenter_enter {
        get {
            return LocalizationManager.GetInstance.GetValue("speedupandenter_enter");
        }
    }

    public static string tavern_title {
        get {
            return LocalizationManager.GetInstance.GetValue("tavern_title");
        }
    }
    /// <summary>
    /// The warning and help texts each come as a title/content pair of keys. Every text in a pair
    /// is fetched independently.
    /// </summary>
    public static string tavern_warningtitle {
        get {
            return LocalizationManager.GetInstance.GetValue("tavern_warningtitle");
        }
    }
    public static string tavern_warningcontent {
        get {
            return LocalizationManager.GetInstance.GetValue("tavern_warningcontent");
        }
    }
    public static string tavern_helptitle {
        get
        {
            return LocalizationManager.GetInstance.GetValue("tavern_helptitle");
        }
    }
    public static string tavern_helpcontent {
        get {
            return LocalizationManager.GetInstance.GetValue("tavern_helpcontent");
        }
    }
    public static string tavern_upgradeint {
        get {
            return LocalizationManager.GetInstance.GetValue("tavern_upgradeint");
        }
    }
    /// <summary>
    /// The free and paid refresh texts are two keys. Which one applies is not decided by this
    /// class.
    /// </summary>
    public static string tavern_refreshfreetext {
        get {
            return LocalizationManager.GetInstance.GetValue("tavern_refreshfreetext");
        }
    }
    public static string tavern_refreshpaytext {
        get {
            return LocalizationManager.GetInstance.GetValue("tavern_refreshpaytext");
        }
    }
    public static string tavern_refreshtimelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tavern_refreshtimelabel");
        }
    }
    public static string tavern_heroclazz {
        get {
            return LocalizationManager.GetInstance.GetValue("tavern_heroclazz");
        }
    }
    public static string tavern_getuititle {
        get {
            return LocalizationManager.GetInstance.GetValue("tavern_getuititle");
        }
    }
    /// <summary>
    /// Splitting the text "A,B,C,D,E" gives five elements, indexed 0 to 4. Element count and order
    /// follow the text alone, and no color values are produced here.
    /// </summary>
    public static string[] qualityColorDesc {
        get {
            return LocalizationManager.GetInstance.GetValue("qualityColorDesc").Split(',');
        }
    }

    public static string techcenter_title {
        get {
            return LocalizationManager.GetInstance.GetValue("techcenter_title");
        }
    }
    public static string[] techcenter_tablabels {
        get {
            return LocalizationManager.GetInstance.GetValue("techcenter_tablabels").Split(',');
        }
    }
    public static string techcenter_onstudy {
        get {
            return LocalizationManager.GetInstance.GetValue("techcenter_onstudy");
        }
    }
    public static string techcenter_study {
        get {
            return LocalizationManager.GetInstance.GetValue("techcenter_study");
        }
    }
    public static string techcenter_fullhint {
        get {
            return LocalizationManager.GetInstance.GetValue("techcenter_fullhint");
        }
    }
    /// <summary>
    /// techcenter_tablabels and techcenter_techlabels are split from different texts. Neither
    /// array's length constrains the other.
    /// </summary>
    public static string[] techcenter_techlabels {
        get {
            return LocalizationManager.GetInstance.GetValue("techcenter_techlabels").Split(',');
        }
    }

    /// <summary>
    /// Four TechUpgrade...Desc keys, one per property. The Coin, Zj, Produce and Zjrl parts are
    /// part of the literals and are passed unchanged.
    /// </summary>
    public static string TechUpgradeCoinDesc {
        get {
            return LocalizationManager.GetInstance.GetValue("TechUpgradeCoinDesc");
        }
    }
    public static string TechUpgradeZjDesc {
        get {
            return LocalizationManager.GetInstance.GetValue("TechUpgradeZjDesc");
        }
    }
    public static string TechUpgradeProduceDesc {
        get {
            return LocalizationManager.GetInstance.GetValue("TechUpgradeProduceDesc");
        }
    }
    public static string TechUpgradeZjrlDesc {
        get {
            return LocalizationManager.GetInstance.GetValue("TechUpgradeZjrlDesc");
        }
    }

    public static string townhall_title {
        get {
            return LocalizationManager.GetInstance.GetValue("townhall_title");
        }
    }
    public static string townhall_citynamelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("townhall_citynamelabel");
        }
    }
    /// <summary>
    /// Returns localized default text from its key. This class does not read or store the city's
    /// actual name.
    /// </summary>
    public static string townhall_citynamedefault {
        get {
            return LocalizationManager.GetInstance.GetValue("townhall_citynamedefault");
        }
    }
    public static string townhall_cityinfolabel {
        get {
            return LocalizationManager.GetInstance.GetValue("townhall_cityinfolabel");
        }
    }
    /// <summary>
    /// Splits its text on commas like the other array properties. Each element is one piece of the
    /// looked-up text in its original order.
    /// </summary>
    public static string[] townhall_infotypelabels {
        get {
            return LocalizationManager.GetInstance.GetValue("townhall_infotypelabels").Split(',');
        }
    }
    public static string townhall_usebtntext {
        get {
            return LocalizationManager.GetInstance.GetValue("townhall_usebtntext");
        }
    }
    public static string townhall_headchoosetitle {
        get {
            return LocalizationManager.GetInstance.GetValue("townhall_headchoosetitle");
        }
    }
    /// <summary>
    /// Has no "townhall_" prefix, unlike the keys around it. Lookup is by the literal
    /// "headlockhint" alone.
    /// </summary>
    public static string headlockhint {
        get {
            return LocalizationManager.GetInstance.GetValue("headlockhint");
        }
    }
    public static string townhall_renamecitynametitle {
        get {
            return LocalizationManager.GetInstance.GetValue("townhall_renamecitynametitle");
        }
    }
    public static string townhall_renameinputdefaulttext {
        get {
            return LocalizationManager.GetInstance.GetValue("townhall_renameinputdefaulttext");
        }
    }
    /// <summary>
    /// The renamewarningnull and renamewarningduplicate getters return message text only. Checking
    /// a name for being empty or already taken is not done in this class.
    /// </summary>
    public static string townhall_renamewarningnull {
        get {
            return LocalizationManager.GetInstance.GetValue("townhall_renamewarningnull");
        }
    }
    public static string townhall_renamewarningduplicate
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("townhall_renamewarningduplicate");
        }
    }
    public static string townhall_extendtext {
        get
        {
            return LocalizationManager.GetInstance.GetValue("townhall_extendtext");
        }
    }
    public static string townhall_renamehint
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("townhall_renamehint");
        }
    }
    

    public static string guide_welcomehint {
        get
        {
            return LocalizationManager.GetInstance.GetValue("guide_welcomehint");
        }
    }

    public static string depot_title {
        get {
            return LocalizationManager.GetInstance.GetValue("depot_title");
        }
    }
    public static string[] depot_tablabels {
        get {
            return LocalizationManager.GetInstance.GetValue("depot_tablabels").Split(',');
        }
    }
    public static string depot_capacitylabel {
        get {
            return LocalizationManager.GetInstance.GetValue("depot_capacitylabel");
        }
    }

    public static string buildinglist_fightsoldiercount {
        get {
            return LocalizationManager.GetInstance.GetValue("buildinglist_fightsoldiercount");
        }
    }
    public static string buildinglist_editstatetitle {
        get {
            return LocalizationManager.GetInstance.GetValue("buildinglist_editstatetitle");
        }
    }
    /// <summary>
    /// The Add variant is a second key, not an addition performed in code. The two strings are
    /// fetched independently, and any joining happens wherever they are read.
    /// </summary>
    public static string buildinglist_townhallopenlimit {
        get {
            return LocalizationManager.GetInstance.GetValue("buildinglist_townhallopenlimit");
        }
    }
    public static string buildinglist_townhallopenlimitAdd {
        get {
            return LocalizationManager.GetInstance.GetValue("buildinglist_townhallopenlimitAdd");
        }
    }
    public static string buildinglist_createbtntext {
        get {
            return LocalizationManager.GetInstance.GetValue("buildinglist_createbtntext");
        }
    }

    public static string nav_title {
        get {
            return LocalizationManager.GetInstance.GetValue("nav_title");
        }
    }
    /// <summary>
    /// nav_tablabels is an array, while nav_title and nav_buildname are separate single-key
    /// strings.
    /// </summary>
    public static string[] nav_tablabels {
        get {
            return LocalizationManager.GetInstance.GetValue("nav_tablabels").Split(',');
        }
    }

    public static string sellui_title {
        get {
            return LocalizationManager.GetInstance.GetValue("sellui_title");
        }
    }
    public static string[] itemTypeDesc {
        get {
            return LocalizationManager.GetInstance.GetValue("itemTypeDesc").Split(',');
        }
    }
    public static string sellui_getpath {
        get {
            return LocalizationManager.GetInstance.GetValue("sellui_getpath");
        }
    }
    public static string sellui_typelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("sellui_typelabel");
        }
    }

    public static string onhook_searching {
        get {
            return LocalizationManager.GetInstance.GetValue("onhook_searching");
        }
    }
    public static string onhook_droplabel {
        get {
            return LocalizationManager.GetInstance.GetValue("onhook_droplabel");
        }
    }
    public static string onhook_timelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("onhook_timelabel");
        }
    }
    /// <summary>
    /// onhook_stoponhook and onhook_stop are different keys despite similar names. Each getter
    /// reads only its own entry.
    /// </summary>
    public static string onhook_stoponhook {
        get {
            return LocalizationManager.GetInstance.GetValue("onhook_stoponhook");
        }
    }
    public static string onhook_reward {
        get {
            return LocalizationManager.GetInstance.GetValue("onhook_reward");
        }
    }
    public static string onhook_stop {
        get {
            return LocalizationManager.GetInstance.GetValue("onhook_stop");
        }
    }

    public static string onhookmain_viewdropbtn {
        get {
            return LocalizationManager.GetInstance.GetValue("onhookmain_viewdropbtn");
        }
    }
    public static string onhookmain_herolistlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("onhookmain_herolistlabel");
        }
    }
    public static string onhookmain_autobtn {
        get {
            return LocalizationManager.GetInstance.GetValue("onhookmain_autobtn");
        }
    }
    public static string onhookmain_startbtn {
        get {
            return LocalizationManager.GetInstance.GetValue("onhookmain_startbtn");
        }
    }
    public static string onhookmain_hourlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("onhookmain_hourlabel");
        }
    }
    public static string onhookmain_needexpendlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("onhookmain_needexpendlabel");
        }
    }
    public static string onhookmain_allherostrengthlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("onhookmain_allherostrengthlabel");
        }
    }
    public static string onhookmain_droptitle {
        get {
            return LocalizationManager.GetInstance.GetValue("onhookmain_droptitle");
        }
    }
    public static string onhookmain_getrewardbtn {
        get {
            return LocalizationManager.GetInstance.GetValue("onhookmain_getrewardbtn");
        }
    }

    public static string selecthero_title {
        get {
            return LocalizationManager.GetInstance.GetValue("selecthero_title");
        }
    }
    public static string[] selecthero_tabnames {
        get {
            return LocalizationManager.GetInstance.GetValue("selecthero_tabnames").Split(',');
        }
    }

    /// <summary>
    /// The tuitu_ keys, including the tuitu_monsterui_ subgroup, are separate lookups. XLevel near
    /// the top and tuitu_xlevel here are different keys despite the similar names.
    /// </summary>
    public static string tuitu_xlevel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_xlevel");
        }
    }
    public static string tuitu_hinttitle {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_hinttitle");
        }
    }
    public static string tuitu_ownname {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_ownname");
        }
    }
    public static string tuitu_enemyname {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_enemyname");
        }
    }
    public static string tuitu_go {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_go");
        }
    }
    public static string tuitu_wintext {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_wintext");
        }
    }
    public static string tuitu_losetext {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_losetext");
        }
    }
    public static string tuitu_rewardlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_rewardlabel");
        }
    }
    public static string tuitu_resultlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_resultlabel");
        }
    }
    public static string tuitu_lostlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_lostlabel");
        }
    }
    public static string tuitu_herocountlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_herocountlabel");
        }
    }
    public static string tuitu_mysoldierslabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_mysoldierslabel");
        }
    }
    public static string tuitu_soldierscountlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_soldierscountlabel");
        }
    }
    public static string tuitu_mypowerlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_mypowerlabel");
        }
    }
    public static string tuitu_startbtntext {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_startbtntext");
        }
    }
    public static string tuitu_soldiergolabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_soldiergolabel");
        }
    }
    /// <summary>
    /// The monsterui texts use a two-part prefix, "tuitu_monsterui_", written out in full in each
    /// literal.
    /// </summary>
    public static string tuitu_monsterui_nobosstext {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_monsterui_nobosstext");
        }
    }
    public static string tuitu_monsterui_enter {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_monsterui_enter");
        }
    }
    
    public static string tuitu_monsterui_bossnamelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_monsterui_bossnamelabel");
        }
    }
    public static string tuitu_monsterui_powerlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_monsterui_powerlabel");
        }
    }
    public static string tuitu_monsterui_hadsoldierlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_monsterui_hadsoldierlabel");
        }
    }
    public static string tuitu_monsterui_rewardlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_monsterui_rewardlabel");
        }
    }
    public static string tuitu_monsterui_strengthlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("tuitu_monsterui_strengthlabel");
        }
    }

    public static string setui_title {
        get {
            return LocalizationManager.GetInstance.GetValue("setui_title");
        }
    }
    /// <summary>
    /// Music, Sound, DayNight and GameNotice use keys equal to their property names in the same
    /// casing.
    /// </summary>
    public static string Music
    {
        get {
            return LocalizationManager.GetInstance.GetValue("Music");
        }
    }
    public static string Sound
    {
        get {
            return LocalizationManager.GetInstance.GetValue("Sound");
        }
    }
    public static string DayNight
    {
        get {
            return LocalizationManager.GetInstance.GetValue("DayNight");
        }
    }
    public static string GameNotice
    {
        get {
            return LocalizationManager.GetInstance.GetValue("GameNotice");
        }
    }
    /// <summary>
    /// Unlike the properties around it, the key "chooselanguage" is all lower case and differs from
    /// the property name. A case-matching search for "ChooseLanguage" will not find the key; the
    /// literal is what GetValue receives.
    /// </summary>
    public static string ChooseLanguage
    {
        get {
           return LocalizationManager.GetInstance.GetValue("chooselanguage");
        }
    }
    public static string PayTips
    {
        get {
            return LocalizationManager.GetInstance.GetValue("PayTips");
        }
    }

    
    public static string ConversionCode
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ConversionCode");
        }
    }
    public static string AccountBinding
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("AccountBinding");
        }
    }
    /// <summary>
    /// AccountBinding and AccountBinding_FB read two keys. The suffix is part of the literal, not a
    /// parameter.
    /// </summary>
    public static string AccountBinding_FB {
        get
        {
            return LocalizationManager.GetInstance.GetValue("AccountBinding_FB");
        }
    }
    public static string accountconnected {
        get
        {
            return LocalizationManager.GetInstance.GetValue("accountconnected");
        }
    }
    public static string accountdisconnected {
        get
        {
            return LocalizationManager.GetInstance.GetValue("accountdisconnected");
        }
    }
    public static string GamesHelp
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("GamesHelp");
        }
    }
    public static string ProblemFeedback
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ProblemFeedback");
        }
    }
    /// <summary>
    /// Returns an array despite its singular-looking name. Text with no comma gives a Length 1
    /// array holding the whole title.
    /// </summary>
    public static string[] shop_goldtitle {
        get {
            return LocalizationManager.GetInstance.GetValue("shop_goldtitle").Split(',');
        }
    }


    public static string specialshopui_title {
        get {
            return LocalizationManager.GetInstance.GetValue("specialshopui_title");
        }
    }
    public static string specialshopui_btnbuytext {
        get {
            return LocalizationManager.GetInstance.GetValue("specialshopui_btnbuytext");
        }
    }
    /// <summary>
    /// The tab labels are split from one text. The shop title and the refresh texts around it are
    /// single-key strings.
    /// </summary>
    public static string[] specialshopui_tablabels {
        get {
            return LocalizationManager.GetInstance.GetValue("specialshopui_tablabels").Split(',');
        }
    }
    public static string specialshopui_refreshbtntext {
        get {
            return LocalizationManager.GetInstance.GetValue("specialshopui_refreshbtntext");
        }
    }
    public static string specialshopui_refreshtimelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("specialshopui_refreshtimelabel");
        }
    }
    
    public static string taskui_title {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_title");
        }
    }
    /// <summary>
    /// The task tabs come from splitting one text, so reordering its entries reorders the tabs'
    /// indices.
    /// </summary>
    public static string[] taskui_tablabels {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_tablabels").Split(',');
        }
    }
    public static string taskui_targettitle {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_targettitle");
        }
    }
    public static string taskui_childlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_childlabel");
        }
    }
    public static string taskui_desc {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_desc");
        }
    }
    public static string taskui_desc_maintask {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_desc_maintask");
        }
    }
    public static string taskui_getrewardmainbtntext {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_getrewardmainbtntext");
        }
    }
    public static string taskui_rewardlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_rewardlabel");
        }
    }
    public static string taskui_remindtitle {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_remindtitle");
        }
    }
    public static string taskui_needfinishlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_needfinishlabel");
        }
    }
    /// <summary>
    /// The three button-state texts come from three keys rather than one split array, so each
    /// state's text is reached through its own property.
    /// </summary>
    public static string taskui_btnstate_goto {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_btnstate_goto");
        }
    }
    public static string taskui_btnstate_get {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_btnstate_get");
        }
    }
    public static string taskui_btnstate_geted {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_btnstate_geted");
        }
    }
    public static string taskui_other_rewardlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("taskui_other_rewardlabel");
        }
    }

    public static string combatroundtext {
        get {
            return LocalizationManager.GetInstance.GetValue("combatroundtext");
        }
    }

    public static string adshint_producehint {
        get {
            return LocalizationManager.GetInstance.GetValue("adshint_producehint");
        }
    }
    public static string adshint_factoryhint {
        get {
            return LocalizationManager.GetInstance.GetValue("adshint_factoryhint");
        }
    }
    public static string adshint_bushint {
        get {
            return LocalizationManager.GetInstance.GetValue("adshint_bushint");
        }
    }
    public static string adshint_itemspeeduphint {
        get {
            return LocalizationManager.GetInstance.GetValue("adshint_itemspeeduphint");
        }
    }
    public static string adshint_creatingspeeduphint {
        get {
            return LocalizationManager.GetInstance.GetValue("adshint_creatingspeeduphint");
        }
    }
    public static string adshint_battlerewardhint {
        get {
            return LocalizationManager.GetInstance.GetValue("adshint_battlerewardhint");
        }
    }
    public static string adshint_recoverystrengthhint {
        get {
            return LocalizationManager.GetInstance.GetValue("adshint_recoverystrengthhint");
        }
    }
    public static string adshint_onhookspeeduphint {
        get {
            return LocalizationManager.GetInstance.GetValue("adshint_onhookspeeduphint");
        }
    }
    /// <summary>
    /// nonettitle and nonetretry are key lookups. The gameinit_retry properties further down supply
    /// their texts inline through the three-argument overload, so the two sets are edited in
    /// different places.
    /// </summary>
    public static string nonettitle {
        get {
            return LocalizationManager.GetInstance.GetValue("nonettitle");
        }
    }
    public static string nonetretry {
        get {
            return LocalizationManager.GetInstance.GetValue("nonetretry");
        }
    }

    public static string bottom_btnname_build {
        get {
            return LocalizationManager.GetInstance.GetValue("bottom_btnname_build");
        }
    }
    public static string bottom_btnname_heros {
        get {
            return LocalizationManager.GetInstance.GetValue("bottom_btnname_heros");
        }
    }
    public static string bottom_btnname_road {
        get {
            return LocalizationManager.GetInstance.GetValue("bottom_btnname_road");
        }
    }
    public static string mainmenu_editmodelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("mainmenu_editmodelabel");
        }
    }
    public static string mainmenu_baglabel {
        get {
            return LocalizationManager.GetInstance.GetValue("mainmenu_baglabel");
        }
    }
    /// <summary>
    /// Road type names are split from one text. Element i is the text between the i-th and (i+1)-th
    /// comma, counting from zero.
    /// </summary>
    public static string[] roadtypename {
        get {
            return LocalizationManager.GetInstance.GetValue("roadtypename").Split(',');
        }
    }
    public static string maintasktitle {
        get {
            return LocalizationManager.GetInstance.GetValue("maintasktitle");
        }
    }
    public static string bottom_btnname_gomap {
        get {
            return LocalizationManager.GetInstance.GetValue("bottom_btnname_gomap");
        }
    }
    /// <summary>
    /// As with the other arrays, hidden-button labels are split fresh on each read. Code that reads
    /// it per frame or per item repeats the lookup and the split.
    /// </summary>
    public static string[] mainmenu_hidebtnlabels {
        get {
            return LocalizationManager.GetInstance.GetValue("mainmenu_hidebtnlabels").Split(',');
        }
    }
    public static string bottom_roadedit_pricetitle {
        get {
            return LocalizationManager.GetInstance.GetValue("bottom_roadedit_pricetitle");
        }
    }
    public static string bottom_roadedit_createhint {
        get {
            return LocalizationManager.GetInstance.GetValue("bottom_roadedit_createhint");
        }
    }
    public static string bottom_roadedit_delhint {
        get {
            return LocalizationManager.GetInstance.GetValue("bottom_roadedit_delhint");
        }
    }
    public static string bottom_roadedit_propsublabel {
        get {
            return LocalizationManager.GetInstance.GetValue("bottom_roadedit_propsublabel");
        }
    }
    

    public static string folder_shopbtnlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("folder_shopbtnlabel");
        }
    }
    public static string folder_navbtnlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("folder_navbtnlabel");
        }
    }
    public static string folder_taskbtnlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("folder_taskbtnlabel");
        }
    }
    public static string folder_setbtnlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("folder_setbtnlabel");
        }
    }
    public static string folder_friendbtnlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("folder_friendbtnlabel");
        }
    }
    public static string folder_mailbtnlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("folder_mailbtnlabel");
        }
    }
    public static string folder_activitybtnlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("folder_activitybtnlabel");
        }
    }
    public static string folder_recordbtnlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("folder_recordbtnlabel");
        }
    }
    /// <summary>
    /// The tab label text is split on commas. Note the capital L in "buildmenu_tabLabels" is part
    /// of the key.
    /// </summary>
    public static string[] buildmenu_tabLabels {
        get {
            return LocalizationManager.GetInstance.GetValue("buildmenu_tabLabels").Split(',');
        }
    }
    public static string nav_buildname {
        get {
            return LocalizationManager.GetInstance.GetValue("nav_buildname");
        }
    }
    public static string extendmap_title {
        get {
            return LocalizationManager.GetInstance.GetValue("extendmap_title");
        }
    }
    public static string mail_delmailtitle {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_delmailtitle");
        }
    }
    public static string mail_cdklabel {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_cdklabel");
        }
    }
    public static string mail_forever {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_forever");
        }
    }
    public static string mail_state_view {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_state_view");
        }
    }
    public static string mail_state_readed {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_state_readed");
        }
    }
    public static string mail_state_mailcountlabel {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_state_mailcountlabel");
        }
    }
    public static string mail_statetimelabel {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_statetimelabel");
        }
    }
    
    public static string mail_hint {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_hint");
        }
    }
    /// <summary>
    /// The BagFull group has name, sender, content and title keys, while the Gift group has only
    /// content and title. No Gift name or sender property exists in this class.
    /// </summary>
    public static string mail_BagFull_name {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_BagFull_name");
        }
    }
    public static string mail_BagFull_sender {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_BagFull_sender");
        }
    }
    public static string mail_BagFull_content {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_BagFull_content");
        }
    }
    public static string mail_Gift_content {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_Gift_content");
        }
    }
    public static string mail_BagFull_title {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_BagFull_title");
        }
    }
    public static string mail_Gift_title {
        get {
            return LocalizationManager.GetInstance.GetValue("mail_Gift_title");
        }
    }
    public static string novicegift_buybtnname {
        get
        {
            return LocalizationManager.GetInstance.GetValue("novicegift_buybtnname");
        }
    }
    public static string ui_prosperity_title
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ui_prosperity_title");
        }
    }
    /// <summary>
    /// fightTip_1 to fightTip_4 are four independent properties, not an array. Choosing a tip by
    /// number means choosing among the properties, and a fifth tip needs its own property.
    /// </summary>
    public static string fightTip_1
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("fightTip_1");
        }
    }
    public static string fightTip_2
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("fightTip_2");
        }
    }
    public static string fightTip_3
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("fightTip_3");
        }
    }
    public static string fightTip_4
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("fightTip_4");
        }
    }

    public static string techspeeduphint {
        get {
            return LocalizationManager.GetInstance.GetValue("techspeeduphint");
        }
    }
    public static string techcompletehint {
        get {
            return LocalizationManager.GetInstance.GetValue("techcompletehint");
        }
    }
    public static string allmapcopycomplete {
        get {
            return LocalizationManager.GetInstance.GetValue("allmapcopycomplete");
        }
    }
    public static string townhallfulllevel {
        get {
            return LocalizationManager.GetInstance.GetValue("townhallfulllevel");
        }
    }
    /// <summary>
    /// Calls the three-argument GetValue with literal texts instead of a key: simplified Chinese
    /// first, English second, traditional Chinese third. These texts live in the code, so changing
    /// them means editing this call, not a localization entry. GetValue decides which of the three
    /// is returned.
    /// </summary>
    public static string common_loadinglabel {
        get
        {
            return LocalizationManager.GetInstance.GetValue("加载中...", "Loading...", "加載中...");
        }
    }
    /// <summary>
    /// Same three-text overload. All three arguments must be changed together to keep the language
    /// variants saying the same thing.
    /// </summary>
    public static string gameinit_retrytitle {
        get
        {
            return LocalizationManager.GetInstance.GetValue("连接超时或出错,请重试!", "Connection timeout or error, please try again!", "連接超時或出錯,請重試!");
        }
    }
    /// <summary>
    /// Inline texts for a retry button, passed in the same argument order as common_loadinglabel.
    /// </summary>
    public static string gameinit_retrybtn {
        get
        {
            return LocalizationManager.GetInstance.GetValue("重试", "Retry", "重試");
        }
    }
    /// <summary>
    /// Passes the same three texts as commonbtn_cancel below, so both properties give equal
    /// results. Editing one call does not update the other.
    /// </summary>
    public static string gameinit_retrycancel {
        get
        {
            return LocalizationManager.GetInstance.GetValue("取消", "Cancel", "取消");
        }
    }
    /// <summary>
    /// The inline tip title uses identical text for the first and third arguments, so both Chinese
    /// variants read the same.
    /// </summary>
    public static string gameinit_warningpaneltitle {
        get
        {
            return LocalizationManager.GetInstance.GetValue("提示", "Tips", "提示");
        }
    }
    /// <summary>
    /// Another inline message. Its three strings are compiled into the class and do not come from
    /// the localization entries.
    /// </summary>
    public static string gameinit_newrestitle {
        get
        {
            return LocalizationManager.GetInstance.GetValue("有新的资源需要更新!", "There are new resources to update!", "有新的資源需要更新");
        }
    }
    /// <summary>
    /// The loading tip text is given inline in three languages. It is not affected by changes to
    /// the key-based entries.
    /// </summary>
    public static string gameinit_loadingtip {
        get
        {
            return LocalizationManager.GetInstance.GetValue("正在加载资源，不消耗流量。", "Loading resources without network traffic.", "正在加載資源，不消耗流量。");
        }
    }
    /// <summary>
    /// Inline warning texts. As with the rest of this group, the argument order is simplified
    /// Chinese, English, then traditional Chinese.
    /// </summary>
    public static string gameinit_loadingwarning {
        get
        {
            return LocalizationManager.GetInstance.GetValue("正在更新资源，请不要关闭!", "Updating resources, please do not close!", "正在更新資源，請不要關閉!");
        }
    }
    /// <summary>
    /// OK button text given inline. commonbtn_offlinerewardtitle shares the prefix but uses a key.
    /// </summary>
    public static string commonbtn_ok {
        get
        {
            return LocalizationManager.GetInstance.GetValue("确定", "OK", "確定");
        }
    }
    public static string commonbtn_cancel {
        get
        {
            return LocalizationManager.GetInstance.GetValue("取消", "Cancel", "取消");
        }
    }

    /// <summary>
    /// Key-based lookups run from here to the end of the class. This literal copies the property
    /// name's spelling exactly.
    /// </summary>
    public static string speedupproudceitemhint {
        get
        {
            return LocalizationManager.GetInstance.GetValue("speedupproudceitemhint");
        }
    }
    /// <summary>
    /// watchadsfordoublecoins and watchadsfordoublecoinshint are two keys. The hint is not built
    /// from the first text.
    /// </summary>
    public static string watchadsfordoublecoins {
        get
        {
            return LocalizationManager.GetInstance.GetValue("watchadsfordoublecoins");
        }
    }

    public static string watchadsfordoublecoinshint {
        get {
            return LocalizationManager.GetInstance.GetValue("watchadsfordoublecoinshint");
        }
    }
    public static string adsnotreadyhint {
        get
        {
            return LocalizationManager.GetInstance.GetValue("adsnotreadyhint");
        }
    }
    /// <summary>
    /// ads_cartime, ads_producecount and adshint_opencartimebuff are independent keys. No duration
    /// or count is computed here.
    /// </summary>
    public static string ads_cartime {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ads_cartime");
        }
    }
    public static string ads_producecount {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ads_producecount");
        }
    }
    public static string adshint_opencartimebuff {
        get
        {
            return LocalizationManager.GetInstance.GetValue("adshint_opencartimebuff");
        }
    }
    /// <summary>
    /// Lower-case key, separate from NeedHeroHouse near the top. The two entries can differ.
    /// </summary>
    public static string noherohousehint
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("noherohousehint");
        }
    }
    public static string warehousecarhint
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("warehousecarhint");
        }
    }
    /// <summary>
    /// The key "onhookrewardlable_prop" is used exactly as spelled.
    /// </summary>
    public static string onhookrewardlable_prop {
        get
        {
            return LocalizationManager.GetInstance.GetValue("onhookrewardlable_prop");
        }
    }
    /// <summary>
    /// Begins in lower case and is a separate key from OnhookSucceedShowAbs above. Switching
    /// between normal and double-reward text means reading a different property.
    /// </summary>
    public static string onhookSucceedShowDoubleRewardsAbs
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("onhookSucceedShowDoubleRewardsAbs");
        }
    }

    public static string bag_arrangebtn_text
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("bag_arrangebtn_text");
        }
    }
    /// <summary>
    /// onhookspeedup_diamond and onhookspeedup_diamond_free are two keys. Picking the free one is
    /// not decided here.
    /// </summary>
    public static string onhookspeedup_diamond
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("onhookspeedup_diamond");
        }
    }
    public static string onhookspeedup_diamond_free
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("onhookspeedup_diamond_free");
        }
    }
    /// <summary>
    /// The input placeholder and the description for the game code come from two separate keys.
    /// </summary>
    public static string gamecode_inputholdertext
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("gamecode_inputholdertext");
        }
    }

    public static string gamecode_desc
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("gamecode_desc");
        }
    }
    /// <summary>
    /// Three numbered keys, 0 to 2, are exposed as separate properties. Nothing here indexes them,
    /// so a caller picking one by a numeric code has to map the number to a property itself.
    /// </summary>
    public static string gamecodewarnninghint0
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("gamecodewarnninghint0");
        }
    }
    public static string gamecodewarnninghint1
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("gamecodewarnninghint1");
        }
    }
    public static string gamecodewarnninghint2
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("gamecodewarnninghint2");
        }
    }
    /// <summary>
    /// notice_invalidhint, notice_rewardsendmailhint and notice_rewardduplicase are separate
    /// entries with no shared fallback.
    /// </summary>
    public static string notice_invalidhint {
        get
        {
            return LocalizationManager.GetInstance.GetValue("notice_invalidhint");
        }
    }
    public static string notice_rewardsendmailhint
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("notice_rewardsendmailhint");
        }
    }
    public static string notice_rewardduplicase
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("notice_rewardduplicase");
        }
    }
    public static string ui_gift_title {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ui_gift_title");
        }
    }
    /// <summary>
    /// Returns text only. No deadline date or time is computed or inserted here.
    /// </summary>
    public static string ui_gift_item_deadline {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ui_gift_item_deadline");
        }
    }
    public static string ui_notice_gobuy
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ui_notice_gobuy");
        }
    }
    public static string ui_gift_dailybuy
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ui_gift_dailybuy");
        }
    }
    public static string ui_gift_warnning {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ui_gift_warnning");
        }
    }

    public static string thirdaccountbindwarnning {
        get
        {
            return LocalizationManager.GetInstance.GetValue("thirdaccountbindwarnning");
        }
    }

    /// <summary>
    /// adsdoublebtnname and adsgetdiamondandcoinhint are plain lookups. No reward amounts are
    /// involved in this code.
    /// </summary>
    public static string adsdoublebtnname
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("adsdoublebtnname");
        }
    }
    public static string adsgetdiamondandcoinhint
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("adsgetdiamondandcoinhint");
        }
    }

    /// <summary>
    /// The win and lose button texts use separate keys. Which one is shown depends on which
    /// property is read.
    /// </summary>
    public static string ui_pve_tuitu_adsbtnname_win
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ui_pve_tuitu_adsbtnname_win");
        }
    }
    public static string ui_pve_tuitu_adsbtnname_lose
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ui_pve_tuitu_adsbtnname_lose");
        }
    }


    public static string gift_goldcoin_label
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("gift_goldcoin_label");
        }
    }

    public static string gift_diamond_label
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("gift_diamond_label");
        }
    }

    /// <summary>
    /// gift_diamond_label and gift_diamond_label_value are two keys. The _value text holds no
    /// number computed here; any amount shown with it is added by its reader.
    /// </summary>
    public static string gift_diamond_label_value
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("gift_diamond_label_value");
        }
    }

    /// <summary>
    /// speedupandenter_adsspeeduptext, speedupandenter_speeduptext and common_speeduptext are three
    /// distinct keys.
    /// </summary>
    public static string speedupandenter_adsspeeduptext
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("speedupandenter_adsspeeduptext");
        }
    }

    public static string speedupandenter_speeduptext
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("speedupandenter_speeduptext");
        }
    }
    public static string giftbuysucchint
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("giftbuysucchint");
        }
    }

    public static string ui_smithy_levellimithint
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("ui_smithy_levellimithint");
        }
    }
    /// <summary>
    /// The wheel keys (title, limit count label, hint, warning) are each fetched on their own. The
    /// limit count is not computed here.
    /// </summary>
    public static string wheeltitle
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("wheeltitle");
        }
    }
    public static string wheellimitcountlabel
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("wheellimitcountlabel");
        }
    }

    public static string wheelhint
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("wheelhint");
        }
    }

    public static string wheelwarning
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("wheelwarning");
        }
    }
    public static string checkintitle{
        get
        {
            return LocalizationManager.GetInstance.GetValue("checkintitle");
        }
    }
    public static string supercheckintitle{
        get
        {
            return LocalizationManager.GetInstance.GetValue("supercheckintitle");
        }
    }
    /// <summary>
    /// checkinhint0 and checkinhint1 are numbered keys with separate properties, not elements of a
    /// split array.
    /// </summary>
    public static string checkinhint0
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("checkinhint0");
        }
    }
    public static string checkinhint1
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("checkinhint1");
        }
    }

    public static string common_get {
        get {
            return LocalizationManager.GetInstance.GetValue("common_get");
        }
    }

    /// <summary>
    /// The checkin_ result texts (cannotget, got, dumplicat, superfail, supersucc, fail, succ) are
    /// separate keys. This class does no mapping from a result to one of them.
    /// </summary>
    public static string checkin_cannotget
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("checkin_cannotget");
        }
    }

    public static string checkin_got
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("checkin_got");
        }
    }
    public static string checkin_dumplicat
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("checkin_dumplicat");
        }
    }
    public static string checkin_superfail
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("checkin_superfail");
        }
    }
    public static string checkin_supersucc
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("checkin_supersucc");
        }
    }
    public static string checkin_fail
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("checkin_fail");
        }
    }
    public static string checkin_succ
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("checkin_succ");
        }
    }

    public static string checkin_donotpre {
        get
        {
            return LocalizationManager.GetInstance.GetValue("checkin_donotpre");
        }
    }

    public static string buildqueuefullhint {
        get
        {
            return LocalizationManager.GetInstance.GetValue("buildqueuefullhint");
        }
    }

    public static string chaptertitle
    {
        get
        {
            return LocalizationManager.GetInstance.GetValue("chaptertitle");
        }
    }

    /// <summary>
    /// The declaration has a tab between the type and the name. That whitespace has no effect, and
    /// the key is "collecting".
    /// </summary>
    public static string	 collecting {
        get {
            return LocalizationManager.GetInstance.GetValue("collecting");
        }
    }
    public static string collectwarning {
        get {
            return LocalizationManager.GetInstance.GetValue("collectwarning");
        }
    }
    /// <summary>
    /// The collect type names are split on commas. Element order follows the text, so index 0 is
    /// the first name listed.
    /// </summary>
    public static string[] collecttypename {
        get {
            return LocalizationManager.GetInstance.GetValue("collecttypename").Split(',');
        }
    }

    public static string guide_needfinishedguide {
        get {
            return LocalizationManager.GetInstance.GetValue("guide_needfinishedguide");
        }
    }

    public static string destroyhero_returnitem_ads {
        get {
            return LocalizationManager.GetInstance.GetValue("destroyhero_returnitem_ads");
        }
    }


    /// <summary>
    /// The last lookup in the class. Like the rest, it is evaluated on each read, so a screen that
    /// stored an earlier result keeps showing that older text.
    /// </summary>
    public static string common_buttonname_free {
        get
        {
            return LocalizationManager.GetInstance.GetValue("common_buttonname_free");
        }
    }
}
