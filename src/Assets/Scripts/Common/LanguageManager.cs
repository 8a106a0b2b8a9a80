/*
 * A lazy singleton whose field initializer loads the text config when the first GetInstance call
 * builds it. GetText then reads from that parsed JSON on every call. The enums below list key
 * names grouped by feature; nothing in this file reads them.
 */
using MiniJson;

// The game's texts by key, from the config "LanguageText" ({"key":"text"}); an unknown key gives the key itself.
public class LanguageManager
{
    private const string TEXT_PATH = "LanguageText";
    private static LanguageManager instance_;
    /// <summary>
    /// Runs once during construction, so the texts are loaded only once per run.
    /// </summary>
    private JsonValue texts_ = HTUtility.LoadJsonConfig(TEXT_PATH);

    public static LanguageManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new LanguageManager();
        }
        return instance_;
    }

    public string GetText(string key)
    {
        // Only a null result from GetString is replaced by the key; any other string is returned
        // as it is.
        return texts_.Get(key).GetString() ?? key;
    }
}

/// <summary>
/// Member names are spelled exactly like text keys. GetText takes a string, so a member can only be
/// used through its name.
/// </summary>
public enum LanguageBasicKey
{
    ballute_title_dekaron, dekaron_ballute_tip_btn, dekaron_flybird_tip_btn, dekaron_link_tip_btn, dekaron_mole_tip_btn,
    dekaron_no_heart, dekaron_quiz_tip_btn, dialog_button_enter, dialog_button_share, dialog_idiom_from, dialog_idiom_mean,
    dialog_level_btn_exam, dialog_no_enough_coin, dialog_prompt_neterror_sendagain, dialog_rank_rankUpdataTip, dialog_rank_score,
    dialog_share_content_challenge, dialog_share_content_imgguess, dialog_share_content_match_over, dialog_share_content_pkSuccess,
    dialog_share_content_stories, dialog_tip_addCoin_format, dialog_tip_decCoin_format, dialog_tips_cdkey_failed,
    dialog_tips_cdkey_passed, dialog_tips_cdkey_succeed, exam_label_oddtime, exam_label_rightnum, exam_title,
    flybird_title_dekaron, link_title_dekaron, mole_title_dekaron, quiz_title_dekaron, stories_boy_say, stories_free_boy_say,
    stories_free_gril_say, stories_gril_say, tips_noNet
}

public enum LanguagePKGameKey
{
    pk_attack, pk_defence, pk_diffTime_days, pk_diffTime_hours, pk_diffTime_minutes, pk_diffTime_seconds, pk_look_cooling,
    pk_look_rival, pk_rank_total_grade, pk_rank_total_winrate, pk_rank_week_grade, pk_rank_week_winrate, pk_remove, pk_revenge,
    pk_revenged, pk_score, pk_unlock, pk_upload, pk_waiting
}

public enum LanguageTaskKey { task_achieve_name, task_daytask_name, task_notify_achieve, task_notify_daytask }

public enum LanguageBagKey { bagcell_desc, bagcell_name, prop_buyProp, prop_useProp }

public enum LanguageTranscriptKey { transcript_text_getscore, transcript_text_right_answers, transcript_text_wrong_answers }

/// <summary>
/// Keys of the error and result messages for PK rooms and SDK purchases.
/// </summary>
public enum LanguageGameError { pk_no_room, sdk_buy_fail, sdk_buy_success }
