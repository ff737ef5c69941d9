/*
 * Gives the rest of the program a typed way to fetch translated text for a fixed set of term keys.
 * Every property getter passes one hard-coded key string to the single-argument Get. Get forwards
 * it to LocalizationManager.GetTermTranslation, together with the right-to-left flag the manager
 * reports at that moment. Nothing here keeps state or caches a result, so each read does a fresh
 * lookup and reflects whatever language the manager has active at that moment. Nested static
 * classes group terms by category, and their keys carry that category as a prefix plus a slash, as
 * in "Credits/ceo". Only the quoted string decides which term is fetched; the property name is
 * just the accessor.
 */
namespace I2.Loc
{
    /// <summary>
    /// The class has no fields and does no setup of its own, so it can be used as soon as
    /// LocalizationManager can answer GetTermTranslation. The category classes further down are
    /// nested inside it, so callers reach them as ScriptLocalization.Credits.ceo and so on, while
    /// their getters call ScriptLocalization.Get by its full name.
    /// </summary>
    public static class ScriptLocalization
    {
        /// <summary>
        /// Default overload, used by every property in this class. The right-to-left argument is
        /// read from LocalizationManager.IsRight2Left on each call rather than stored, so if that
        /// flag changes between two reads, the second read forwards the new value.
        /// </summary>
        public static string Get(string Term)
        {
            return LocalizationManager.GetTermTranslation(Term, LocalizationManager.IsRight2Left);
        }

        /// <summary>
        /// Lets a caller forward an explicit right-to-left flag instead of the manager's current
        /// one, for example Get("loading", false) passes false even while IsRight2Left is true. No
        /// property uses this overload, so code that needs it must call Get with the key string
        /// directly.
        /// </summary>
        public static string Get(string Term, bool FixForRTL)
        {
            return LocalizationManager.GetTermTranslation(Term, FixForRTL);
        }

        /// <summary>
        /// Same as the two-argument form, plus maxLineLengthForRTL forwarded unchanged; this class
        /// does no range check, so zero or negative values reach GetTermTranslation exactly as
        /// given.
        /// </summary>
        public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL)
        {
            return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL);
        }

        /// <summary>
        /// Widest overload: every option, including ignoreNumbers, goes to GetTermTranslation
        /// untouched, so what these options do to the text is decided entirely by the manager, not
        /// by this class.
        /// </summary>
        public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreNumbers)
        {
            return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreNumbers);
        }

/// <summary>
/// The key here is a full sentence with spaces and capitals, so the property name cannot equal it;
/// only the quoted string is looked up, and it must match the stored term character for character,
/// its spacing included. The word PRICE comes back as whatever the stored translation holds,
/// because nothing in this getter replaces it with an amount.
/// </summary>
public static string Make_every_move_cound_in_over_50_levels_for_just__
{
  get {
    return ScriptLocalization.Get ("Make every move cound in over 50 levels for just  PRICE");
  }
}
/// <summary>
/// The properties from here through yes use bare keys with no category and no slash, unlike the
/// nested classes below. If a term is moved into a category in the localization data, the quoted
/// key here has to gain that prefix too, or the lookup will ask for the old name.
/// </summary>
public static string area_button
{
  get {
    return ScriptLocalization.Get ("area_button");
  }
}
/// <summary>
/// The setting label and its off, on and sfx variants are four separate terms, each fetched on its
/// own; nothing composes them from a shared root, so every variant needs its own entry in the data.
/// </summary>
public static string audio_setting
{
  get {
    return ScriptLocalization.Get ("audio_setting");
  }
}
public static string audio_setting_off
{
  get {
    return ScriptLocalization.Get ("audio_setting_off");
  }
}
public static string audio_setting_on
{
  get {
    return ScriptLocalization.Get ("audio_setting_on");
  }
}
public static string audio_setting_sfx
{
  get {
    return ScriptLocalization.Get ("audio_setting_sfx");
  }
}
public static string call_for_help
{
  get {
    return ScriptLocalization.Get ("call_for_help");
  }
}
public static string cam
{
  get {
    return ScriptLocalization.Get ("cam");
  }
}
public static string cancel
{
  get {
    return ScriptLocalization.Get ("cancel");
  }
}
/// <summary>
/// Returned as stored; if the translated text refers to a chapter or needs values filled in, that
/// work falls to the caller, because this getter only returns the raw lookup result.
/// </summary>
public static string chapter_complete_previous
{
  get {
    return ScriptLocalization.Get ("chapter_complete_previous");
  }
}
public static string confirm
{
  get {
    return ScriptLocalization.Get ("confirm");
  }
}
public static string continue_button
{
  get {
    return ScriptLocalization.Get ("continue_button");
  }
}
public static string credits_button
{
  get {
    return ScriptLocalization.Get ("credits_button");
  }
}
/// <summary>
/// The plain and inline forms are distinct keys, so a caller picks the variant by choosing the
/// property; changing one translation leaves the other as it was.
/// </summary>
public static string data_requirement
{
  get {
    return ScriptLocalization.Get ("data_requirement");
  }
}
public static string data_requirement_inline
{
  get {
    return ScriptLocalization.Get ("data_requirement_inline");
  }
}
/// <summary>
/// Read through the same lookup as every other label, so the title shown can differ per active
/// language rather than being a fixed string in code.
/// </summary>
public static string game_title
{
  get {
    return ScriptLocalization.Get ("game_title");
  }
}
/// <summary>
/// Only returns the text stored for this term; no time zone or clock value is computed here.
/// </summary>
public static string gmt_timezone
{
  get {
    return ScriptLocalization.Get ("gmt_timezone");
  }
}
/// <summary>
/// As with the audio group, the setting label and its high, low and medium choices are separate
/// keys, so adding a new quality level means adding both a term in the data and a matching getter.
/// </summary>
public static string graphics_setting
{
  get {
    return ScriptLocalization.Get ("graphics_setting");
  }
}
public static string graphics_setting_high
{
  get {
    return ScriptLocalization.Get ("graphics_setting_high");
  }
}
public static string graphics_setting_low
{
  get {
    return ScriptLocalization.Get ("graphics_setting_low");
  }
}
public static string graphics_setting_medium
{
  get {
    return ScriptLocalization.Get ("graphics_setting_medium");
  }
}
public static string language
{
  get {
    return ScriptLocalization.Get ("language");
  }
}
public static string legal_button
{
  get {
    return ScriptLocalization.Get ("legal_button");
  }
}
public static string loading
{
  get {
    return ScriptLocalization.Get ("loading");
  }
}
/// <summary>
/// Resolved in the active language like any other term, so it yields that language's own stored
/// entry for this key; reading it while another language is active gives that other language's
/// entry.
/// </summary>
public static string native_language_name
{
  get {
    return ScriptLocalization.Get ("native_language_name");
  }
}
public static string never_button
{
  get {
    return ScriptLocalization.Get ("never_button");
  }
}
public static string next_button
{
  get {
    return ScriptLocalization.Get ("next_button");
  }
}
/// <summary>
/// yes and no are plain short keys at the top level; they are distinct from confirm, cancel and
/// ok_button, so each of these needs its own translation.
/// </summary>
public static string no
{
  get {
    return ScriptLocalization.Get ("no");
  }
}
public static string ok_button
{
  get {
    return ScriptLocalization.Get ("ok_button");
  }
}
public static string privacy_policy_button
{
  get {
    return ScriptLocalization.Get ("privacy_policy_button");
  }
}
/// <summary>
/// The URL terms (this one, terms_url and trailer_url) go through the same lookup as labels, so the
/// address text can differ per language; the string is returned as is, with no parsing or checking
/// here.
/// </summary>
public static string privacy_policy_url
{
  get {
    return ScriptLocalization.Get ("privacy_policy_url");
  }
}
public static string purchase_button
{
  get {
    return ScriptLocalization.Get ("purchase_button");
  }
}
/// <summary>
/// The title and message are resolved when the getter runs, and the returned string does not change
/// afterwards, so text stored now and shown later keeps the language that was active at the time of
/// the read.
/// </summary>
public static string push_notification_message
{
  get {
    return ScriptLocalization.Get ("push_notification_message");
  }
}
public static string push_notification_title
{
  get {
    return ScriptLocalization.Get ("push_notification_title");
  }
}
public static string quit_button
{
  get {
    return ScriptLocalization.Get ("quit_button");
  }
}
public static string quit_question
{
  get {
    return ScriptLocalization.Get ("quit_question");
  }
}
public static string remind_button
{
  get {
    return ScriptLocalization.Get ("remind_button");
  }
}
public static string replay_button
{
  get {
    return ScriptLocalization.Get ("replay_button");
  }
}
/// <summary>
/// The button label and the four restore outcome texts (network failure, unknown failure, in
/// progress, success) are separate terms; choosing which one to show for a given result is up to
/// the caller.
/// </summary>
public static string restore_purchase_button
{
  get {
    return ScriptLocalization.Get ("restore_purchase_button");
  }
}
public static string restore_purchase_failure_network
{
  get {
    return ScriptLocalization.Get ("restore_purchase_failure_network");
  }
}
public static string restore_purchase_failure_unknown
{
  get {
    return ScriptLocalization.Get ("restore_purchase_failure_unknown");
  }
}
public static string restore_purchase_process
{
  get {
    return ScriptLocalization.Get ("restore_purchase_process");
  }
}
public static string restore_purchase_success
{
  get {
    return ScriptLocalization.Get ("restore_purchase_success");
  }
}
public static string skip_cutscene_button
{
  get {
    return ScriptLocalization.Get ("skip_cutscene_button");
  }
}
/// <summary>
/// status and its safe and unknown variants follow the same pattern as the settings groups: one
/// label key plus one key per value, each looked up independently.
/// </summary>
public static string status
{
  get {
    return ScriptLocalization.Get ("status");
  }
}
public static string status_safe
{
  get {
    return ScriptLocalization.Get ("status_safe");
  }
}
public static string status_unknown
{
  get {
    return ScriptLocalization.Get ("status_unknown");
  }
}
public static string terms_button
{
  get {
    return ScriptLocalization.Get ("terms_button");
  }
}
/// <summary>
/// Fetched like terms_button above but under its own key, so the visible label and the address it
/// stands for are translated separately.
/// </summary>
public static string terms_url
{
  get {
    return ScriptLocalization.Get ("terms_url");
  }
}
public static string trailer_button
{
  get {
    return ScriptLocalization.Get ("trailer_button");
  }
}
public static string trailer_url
{
  get {
    return ScriptLocalization.Get ("trailer_url");
  }
}
public static string unlock_full_button
{
  get {
    return ScriptLocalization.Get ("unlock_full_button");
  }
}
/// <summary>
/// Last top-level term; the categorized terms follow in nested classes whose keys all start with
/// their category name and a slash.
/// </summary>
public static string yes
{
  get {
    return ScriptLocalization.Get ("yes");
  }
}
/// <summary>
/// Achievement texts, four per place (title and description for both complete and data) for
/// afghanistan, dubai, iss and orlando, sixteen in all. Each key starts with "Achievements/", and
/// adding a place means adding four getters with matching prefixed keys.
/// </summary>
public static class Achievements
{
  public static string afghanistan_complete_achievement_description
  {
    get {
      return ScriptLocalization.Get ("Achievements/afghanistan_complete_achievement_description");
    }
  }
  public static string afghanistan_complete_achievement_title
  {
    get {
      return ScriptLocalization.Get ("Achievements/afghanistan_complete_achievement_title");
    }
  }
  public static string afghanistan_data_achievement_description
  {
    get {
      return ScriptLocalization.Get ("Achievements/afghanistan_data_achievement_description");
    }
  }
  public static string afghanistan_data_achievement_title
  {
    get {
      return ScriptLocalization.Get ("Achievements/afghanistan_data_achievement_title");
    }
  }
  public static string dubai_complete_achievement_description
  {
    get {
      return ScriptLocalization.Get ("Achievements/dubai_complete_achievement_description");
    }
  }
  public static string dubai_complete_achievement_title
  {
    get {
      return ScriptLocalization.Get ("Achievements/dubai_complete_achievement_title");
    }
  }
  public static string dubai_data_achievement_description
  {
    get {
      return ScriptLocalization.Get ("Achievements/dubai_data_achievement_description");
    }
  }
  public static string dubai_data_achievement_title
  {
    get {
      return ScriptLocalization.Get ("Achievements/dubai_data_achievement_title");
    }
  }
  public static string iss_complete_achievement_description
  {
    get {
      return ScriptLocalization.Get ("Achievements/iss_complete_achievement_description");
    }
  }
  public static string iss_complete_achievement_title
  {
    get {
      return ScriptLocalization.Get ("Achievements/iss_complete_achievement_title");
    }
  }
  public static string iss_data_achievement_description
  {
    get {
      return ScriptLocalization.Get ("Achievements/iss_data_achievement_description");
    }
  }
  public static string iss_data_achievement_title
  {
    get {
      return ScriptLocalization.Get ("Achievements/iss_data_achievement_title");
    }
  }
  public static string orlando_complete_achievement_description
  {
    get {
      return ScriptLocalization.Get ("Achievements/orlando_complete_achievement_description");
    }
  }
  public static string orlando_complete_achievement_title
  {
    get {
      return ScriptLocalization.Get ("Achievements/orlando_complete_achievement_title");
    }
  }
  public static string orlando_data_achievement_description
  {
    get {
      return ScriptLocalization.Get ("Achievements/orlando_data_achievement_description");
    }
  }
  public static string orlando_data_achievement_title
  {
    get {
      return ScriptLocalization.Get ("Achievements/orlando_data_achievement_title");
    }
  }
}
/// <summary>
/// The category prefix here contains a space, "Area Names/", which a C# identifier cannot hold, so
/// the class name uses an underscore while the key keeps the space. Some term names contain dots,
/// as in "area_dubai_c2.1"; the property swaps each dot for an underscore (area_dubai_c2_1) because
/// dots are not allowed in identifiers. Renaming a term therefore means editing the quoted key, not
/// just the property.
/// </summary>
public static class Area_Names
{
  /// <summary>
  /// Afghanistan's c1 area exists only as the .1 and .2 terms, with no plain c1 key; Dubai instead
  /// splits c2 and c5 this way, while Orlando has no split areas.
  /// </summary>
  public static string area_afghanistan_c1_1
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_c1.1");
    }
  }
  public static string area_afghanistan_c1_2
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_c1.2");
    }
  }
  public static string area_afghanistan_c2
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_c2");
    }
  }
  public static string area_afghanistan_c3
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_c3");
    }
  }
  public static string area_afghanistan_c4
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_c4");
    }
  }
  public static string area_afghanistan_c5
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_c5");
    }
  }
  public static string area_afghanistan_c6
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_c6");
    }
  }
  /// <summary>
  /// The six extra areas per place are numbered separately from the c areas and reached the same
  /// way, by fixed key; no getter builds a key from a number at run time.
  /// </summary>
  public static string area_afghanistan_extra_1
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_extra_1");
    }
  }
  public static string area_afghanistan_extra_2
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_extra_2");
    }
  }
  public static string area_afghanistan_extra_3
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_extra_3");
    }
  }
  public static string area_afghanistan_extra_4
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_extra_4");
    }
  }
  public static string area_afghanistan_extra_5
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_extra_5");
    }
  }
  public static string area_afghanistan_extra_6
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_afghanistan_extra_6");
    }
  }
  public static string area_dubai_c1
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_c1");
    }
  }
  public static string area_dubai_c2_1
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_c2.1");
    }
  }
  public static string area_dubai_c2_2
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_c2.2");
    }
  }
  public static string area_dubai_c3
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_c3");
    }
  }
  public static string area_dubai_c4
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_c4");
    }
  }
  public static string area_dubai_c5_1
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_c5.1");
    }
  }
  public static string area_dubai_c5_2
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_c5.2");
    }
  }
  public static string area_dubai_c6
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_c6");
    }
  }
  public static string area_dubai_extra_1
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_extra_1");
    }
  }
  public static string area_dubai_extra_2
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_extra_2");
    }
  }
  public static string area_dubai_extra_3
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_extra_3");
    }
  }
  public static string area_dubai_extra_4
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_extra_4");
    }
  }
  public static string area_dubai_extra_5
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_extra_5");
    }
  }
  public static string area_dubai_extra_6
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_dubai_extra_6");
    }
  }
  public static string area_orlando_c1
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_orlando_c1");
    }
  }
  public static string area_orlando_c2
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_orlando_c2");
    }
  }
  public static string area_orlando_c3
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_orlando_c3");
    }
  }
  public static string area_orlando_c4
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_orlando_c4");
    }
  }
  public static string area_orlando_c5
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_orlando_c5");
    }
  }
  public static string area_orlando_c6
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_orlando_c6");
    }
  }
  public static string area_orlando_extra_1
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_orlando_extra_1");
    }
  }
  public static string area_orlando_extra_2
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_orlando_extra_2");
    }
  }
  public static string area_orlando_extra_3
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_orlando_extra_3");
    }
  }
  public static string area_orlando_extra_4
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_orlando_extra_4");
    }
  }
  public static string area_orlando_extra_5
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_orlando_extra_5");
    }
  }
  public static string area_orlando_extra_6
  {
    get {
      return ScriptLocalization.Get ("Area Names/area_orlando_extra_6");
    }
  }
}
/// <summary>
/// Per-chapter detail terms (first name, surname, function, disaster, earth label, location,
/// objective) for afghanistan, dubai, iss and orlando, plus chapter titles and shared info_
/// headings. Keys are passed exactly as written, so chapter_ISS keeps its upper-case suffix while
/// the per-chapter terms use lower-case iss_.
/// </summary>
public static class Chapter_Info
{
  public static string afghanistan_character_first_name
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/afghanistan_character_first_name");
    }
  }
  public static string afghanistan_character_function
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/afghanistan_character_function");
    }
  }
  public static string afghanistan_character_surname
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/afghanistan_character_surname");
    }
  }
  public static string afghanistan_disaster
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/afghanistan_disaster");
    }
  }
  public static string afghanistan_earth_label
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/afghanistan_earth_label");
    }
  }
  public static string afghanistan_location
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/afghanistan_location");
    }
  }
  public static string afghanistan_objective
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/afghanistan_objective");
    }
  }
  /// <summary>
  /// The chapter title terms, including chapter_coming_soon, are separate from the per-chapter
  /// details below; a new chapter needs both a title getter here and its own set of detail getters.
  /// </summary>
  public static string chapter_ISS
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/chapter_ISS");
    }
  }
  public static string chapter_afghanistan
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/chapter_afghanistan");
    }
  }
  public static string chapter_coming_soon
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/chapter_coming_soon");
    }
  }
  public static string chapter_dubai
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/chapter_dubai");
    }
  }
  public static string chapter_orlando
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/chapter_orlando");
    }
  }
  public static string dubai_character_first_name
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/dubai_character_first_name");
    }
  }
  public static string dubai_character_function
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/dubai_character_function");
    }
  }
  public static string dubai_character_surname
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/dubai_character_surname");
    }
  }
  public static string dubai_disaster
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/dubai_disaster");
    }
  }
  public static string dubai_earth_label
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/dubai_earth_label");
    }
  }
  public static string dubai_location
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/dubai_location");
    }
  }
  public static string dubai_objective
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/dubai_objective");
    }
  }
  /// <summary>
  /// The info_ terms carry no chapter name, so one entry serves every chapter, unlike the prefixed
  /// terms around them.
  /// </summary>
  public static string info_function
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/info_function");
    }
  }
  public static string info_location
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/info_location");
    }
  }
  public static string info_name
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/info_name");
    }
  }
  public static string info_objective
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/info_objective");
    }
  }
  public static string info_situation
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/info_situation");
    }
  }
  public static string iss_character_first_name
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/iss_character_first_name");
    }
  }
  public static string iss_character_function
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/iss_character_function");
    }
  }
  public static string iss_character_surname
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/iss_character_surname");
    }
  }
  public static string iss_disaster
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/iss_disaster");
    }
  }
  public static string iss_earth_label
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/iss_earth_label");
    }
  }
  public static string iss_location
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/iss_location");
    }
  }
  public static string iss_objective
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/iss_objective");
    }
  }
  public static string orlando_character_first_name
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/orlando_character_first_name");
    }
  }
  public static string orlando_character_function
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/orlando_character_function");
    }
  }
  public static string orlando_character_surname
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/orlando_character_surname");
    }
  }
  public static string orlando_disaster
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/orlando_disaster");
    }
  }
  public static string orlando_earth_label
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/orlando_earth_label");
    }
  }
  public static string orlando_location
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/orlando_location");
    }
  }
  public static string orlando_objective
  {
    get {
      return ScriptLocalization.Get ("Chapter Info/orlando_objective");
    }
  }
}
/// <summary>
/// Credits texts, keyed under "Credits/". The first term name starts with a digit,
/// "3d_general_artist", and C# identifiers cannot, so the property adds a leading underscore while
/// the key keeps the digit. Role titles, company entries and numbered team_member entries are all
/// plain lookups; the names shown come from the localization data, not from this code.
/// </summary>
public static class Credits
{
  public static string _3d_general_artist
  {
    get {
      return ScriptLocalization.Get ("Credits/3d_general_artist");
    }
  }
  public static string art_director
  {
    get {
      return ScriptLocalization.Get ("Credits/art_director");
    }
  }
  public static string audio_engineer
  {
    get {
      return ScriptLocalization.Get ("Credits/audio_engineer");
    }
  }
  public static string ceo
  {
    get {
      return ScriptLocalization.Get ("Credits/ceo");
    }
  }
  public static string character_artist
  {
    get {
      return ScriptLocalization.Get ("Credits/character_artist");
    }
  }
  public static string company_prineren
  {
    get {
      return ScriptLocalization.Get ("Credits/company_prineren");
    }
  }
  public static string company_fenralor_studios
  {
    get {
      return ScriptLocalization.Get ("Credits/company_fenralor_studios");
    }
  }
  public static string company_callezo_bros
  {
    get {
      return ScriptLocalization.Get ("Credits/company_callezo_bros");
    }
  }
  public static string concept_designer
  {
    get {
      return ScriptLocalization.Get ("Credits/concept_designer");
    }
  }
  public static string creative_director
  {
    get {
      return ScriptLocalization.Get ("Credits/creative_director");
    }
  }
  public static string cto
  {
    get {
      return ScriptLocalization.Get ("Credits/cto");
    }
  }
  /// <summary>
  /// The team_member getters appear interleaved with the role getters rather than in numeric order;
  /// getter order in this class has no effect on lookups, and any display order is set by the
  /// caller.
  /// </summary>
  public static string team_member_01
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_01");
    }
  }
  public static string developer
  {
    get {
      return ScriptLocalization.Get ("Credits/developer");
    }
  }
  public static string environmental_artist
  {
    get {
      return ScriptLocalization.Get ("Credits/environmental_artist");
    }
  }
  public static string game_designer
  {
    get {
      return ScriptLocalization.Get ("Credits/game_designer");
    }
  }
  public static string team_member_02
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_02");
    }
  }
  public static string team_member_03
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_03");
    }
  }
  public static string team_member_04
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_04");
    }
  }
  public static string team_member_05
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_05");
    }
  }
  public static string team_member_06
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_06");
    }
  }
  public static string team_member_07
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_07");
    }
  }
  public static string team_member_08
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_08");
    }
  }
  public static string team_member_09
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_09");
    }
  }
  public static string team_member_10
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_10");
    }
  }
  public static string lead_developer
  {
    get {
      return ScriptLocalization.Get ("Credits/lead_developer");
    }
  }
  public static string lead_game_designer
  {
    get {
      return ScriptLocalization.Get ("Credits/lead_game_designer");
    }
  }
  public static string team_member_11
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_11");
    }
  }
  public static string level_designer
  {
    get {
      return ScriptLocalization.Get ("Credits/level_designer");
    }
  }
  public static string team_member_12
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_12");
    }
  }
  public static string playtesting
  {
    get {
      return ScriptLocalization.Get ("Credits/playtesting");
    }
  }
  public static string producer
  {
    get {
      return ScriptLocalization.Get ("Credits/producer");
    }
  }
  public static string team_member_13
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_13");
    }
  }
  public static string team_member_14
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_14");
    }
  }
  public static string special_effects_artist
  {
    get {
      return ScriptLocalization.Get ("Credits/special_effects_artist");
    }
  }
  public static string special_thanks
  {
    get {
      return ScriptLocalization.Get ("Credits/special_thanks");
    }
  }
  public static string technical_artist
  {
    get {
      return ScriptLocalization.Get ("Credits/technical_artist");
    }
  }
  public static string team_member_15
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_15");
    }
  }
  public static string team_member_16
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_16");
    }
  }
  public static string team_member_17
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_17");
    }
  }
  public static string team_member_18
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_18");
    }
  }
  public static string ui_ux_designer
  {
    get {
      return ScriptLocalization.Get ("Credits/ui_ux_designer");
    }
  }
  public static string team_member_19
  {
    get {
      return ScriptLocalization.Get ("Credits/team_member_19");
    }
  }
}
/// <summary>
/// Eleven intro texts, declared in text order (1, 10, 11, 2 and so on) rather than numeric order.
/// The order of these getters carries no meaning, so a sequence has to come from the number in each
/// name as the caller uses it.
/// </summary>
public static class Cutscenes
{
  public static string intro_1
  {
    get {
      return ScriptLocalization.Get ("Cutscenes/intro_1");
    }
  }
  public static string intro_10
  {
    get {
      return ScriptLocalization.Get ("Cutscenes/intro_10");
    }
  }
  public static string intro_11
  {
    get {
      return ScriptLocalization.Get ("Cutscenes/intro_11");
    }
  }
  public static string intro_2
  {
    get {
      return ScriptLocalization.Get ("Cutscenes/intro_2");
    }
  }
  public static string intro_3
  {
    get {
      return ScriptLocalization.Get ("Cutscenes/intro_3");
    }
  }
  public static string intro_4
  {
    get {
      return ScriptLocalization.Get ("Cutscenes/intro_4");
    }
  }
  public static string intro_5
  {
    get {
      return ScriptLocalization.Get ("Cutscenes/intro_5");
    }
  }
  public static string intro_6
  {
    get {
      return ScriptLocalization.Get ("Cutscenes/intro_6");
    }
  }
  public static string intro_7
  {
    get {
      return ScriptLocalization.Get ("Cutscenes/intro_7");
    }
  }
  public static string intro_8
  {
    get {
      return ScriptLocalization.Get ("Cutscenes/intro_8");
    }
  }
  public static string intro_9
  {
    get {
      return ScriptLocalization.Get ("Cutscenes/intro_9");
    }
  }
}
/// <summary>
/// Objective texts under "Objectives/". Each goal has an _ingame and a _menu variant, except
/// marked_item, which has only _menu, so no in-game text for that goal can be fetched through this
/// class.
/// </summary>
public static class Objectives
{
  public static string objective_data_afghanistan_ingame
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_data_afghanistan_ingame");
    }
  }
  public static string objective_data_afghanistan_menu
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_data_afghanistan_menu");
    }
  }
  public static string objective_data_dubai_ingame
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_data_dubai_ingame");
    }
  }
  public static string objective_data_dubai_menu
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_data_dubai_menu");
    }
  }
  public static string objective_data_general_ingame
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_data_general_ingame");
    }
  }
  public static string objective_data_general_menu
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_data_general_menu");
    }
  }
  public static string objective_data_orlando_ingame
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_data_orlando_ingame");
    }
  }
  public static string objective_data_orlando_menu
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_data_orlando_menu");
    }
  }
  public static string objective_escape_ingame
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_escape_ingame");
    }
  }
  public static string objective_escape_menu
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_escape_menu");
    }
  }
  public static string objective_marked_item_menu
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_marked_item_menu");
    }
  }
  /// <summary>
  /// The moves and red item objectives, like the data and escape ones above, keep their two
  /// variants under distinct keys, so editing the menu text never changes the in-game text.
  /// </summary>
  public static string objective_moves_ingame
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_moves_ingame");
    }
  }
  public static string objective_moves_menu
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_moves_menu");
    }
  }
  public static string objective_red_item_ingame
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_red_item_ingame");
    }
  }
  public static string objective_red_item_menu
  {
    get {
      return ScriptLocalization.Get ("Objectives/objective_red_item_menu");
    }
  }
}
/// <summary>
/// Store listing and update-note texts under "Store Copy/", another prefix with a space that the
/// class name replaces with an underscore. They are fetched like any other term, so a caller
/// reading them gets the active language's entry at that moment.
/// </summary>
public static class Store_Copy
{
  public static string app_name
  {
    get {
      return ScriptLocalization.Get ("Store Copy/app_name");
    }
  }
  public static string app_subtitle
  {
    get {
      return ScriptLocalization.Get ("Store Copy/app_subtitle");
    }
  }
  public static string iap_description
  {
    get {
      return ScriptLocalization.Get ("Store Copy/iap_description");
    }
  }
  public static string iap_title
  {
    get {
      return ScriptLocalization.Get ("Store Copy/iap_title");
    }
  }
  public static string keywords
  {
    get {
      return ScriptLocalization.Get ("Store Copy/keywords");
    }
  }
  public static string long_description
  {
    get {
      return ScriptLocalization.Get ("Store Copy/long_description");
    }
  }
  public static string short_description
  {
    get {
      return ScriptLocalization.Get ("Store Copy/short_description");
    }
  }
  /// <summary>
  /// The update_ terms are independent entries, one per item, rather than one combined text; a
  /// caller that wants a full list has to read and join them itself.
  /// </summary>
  public static string update_fixes
  {
    get {
      return ScriptLocalization.Get ("Store Copy/update_fixes");
    }
  }
  public static string update_graphics
  {
    get {
      return ScriptLocalization.Get ("Store Copy/update_graphics");
    }
  }
  public static string update_iss
  {
    get {
      return ScriptLocalization.Get ("Store Copy/update_iss");
    }
  }
  public static string update_level
  {
    get {
      return ScriptLocalization.Get ("Store Copy/update_level");
    }
  }
  public static string update_performance
  {
    get {
      return ScriptLocalization.Get ("Store Copy/update_performance");
    }
  }
}
}
}
