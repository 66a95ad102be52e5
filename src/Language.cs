/*
 * Holds the game's localized interface text. A serializable wrapper carries an array of
 * per-language records, and each record pairs a language name with one string per on-screen
 * message plus a map of category names. Text is read from the field for the current language's
 * record, and any field left unset is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct LanguageWrapper
{
    /// <summary>
    /// One record per available language. Nothing here fixes their order or ties an index to a
    /// language, so a lookup by position depends on how the array was filled.
    /// </summary>
    public Language[] languages;

    /// <summary>
    /// A struct, so reading an element of languages yields a copy, and editing that copy leaves the
    /// array entry unchanged.
    /// </summary>
    public struct Language
    {
        /// <summary>
        /// Name of this record's language, kept apart from the lang_ display names further down.
        /// </summary>
        public string name;

        public string wordsearch;

        /// <summary>
        /// Menu item labels. Each one is a separate field and is read by its exact name, so
        /// renaming a field breaks every lookup that uses it.
        /// </summary>
        public string close_menu;
        public string home_menu;
        public string achievements_menu;
        public string fb_share_menu;
        public string more_app_menu;
        public string rate_app_menu;
        public string share_menu;
        public string leaderboard_menu;

        /// <summary>
        /// Difficulty labels and end-of-puzzle texts. Some messages have near-identical fields
        /// elsewhere, such as best_time and besttime, try_again and tryagain, and quick_match and
        /// quickmatch. These are distinct fields and each must be filled on its own.
        /// </summary>
        public string easy;
        public string medium;
        public string hard;
        public string choose_difficulty;
        public string play_again;
        public string return_lobby;
        public string complete;
        public string difficulty;
        public string your_time;
        public string best_time;
        public string exit_puzzle1;
        public string progress_lost;
        public string keep_playing;
        public string exit_puzzle2;
        public string challenge_friends;
        public string screen_message;
        public string app_name;
        public string fb_login_menu;
        public string fb_logout_menu;
        public string won_title;
        public string lose_title;
        public string won_message;
        public string friends_time;
        /// <summary>
        /// Multiplayer texts covering matchmaking, opponents, rematch requests and results.
        /// </summary>
        public string multiplayer;
        public string quick_match;
        public string invite_friend;
        public string finding_opponent;
        public string you_won;
        public string you_lose;
        public string wins;
        public string rematch;
        public string request_rematch;
        public string opponent_declined;
        public string opponent_left;
        public string try_again;
        public string no_matches;
        public string exit_multiplayer;
        public string leaving_multiplayer;
        public string player_left;
        public string no_internet;
        public string single_player;
        public string totalwin;
        public string winratio;
        public string opponent_found;
        public string rematch_accepted;
        public string totallosses;
        public string gameplayed;
        public string completions;
        public string besttime;
        public string likeToPlay;
        public string wantsToPlay;
        public string opponent_cancel;
        public string recent_opponents;
        public string fb_friends;
        public string losses;
        /// <summary>
        /// Labels for the sound toggle, ad removal and purchase restore, followed by short prompt
        /// texts whose field names start with toast or toats.
        /// </summary>
        public string enable_sound;
        public string disable_sound;
        public string remove_ads;
        public string restore_purchases;
        public string toats_stats;
        public string view_stats;
        public string toast_invite;
        public string toast_quickmatch;
        public string toast_recent;
        public string show_me;
        public string toast_ad;
        public string toast_rate;

        public string enjoying_multiplayer;
        public string fb_subtitle;

        public string login_to_unlock;
        public string fb_login;
        public string find_new_opp;

        /// <summary>
        /// Labels for the language picker.
        /// </summary>
        public string select_language;
        public string language_select;

        // Language Names
        public string lang_1;
        /// <summary>
        /// Display names for the selectable languages. There are exactly three such fields, lang_1
        /// to lang_3, so a fourth language needs a new field.
        /// </summary>
        public string lang_2;
        public string lang_3;

        public string you;

        public string app_header;
        public string guest;
        public string requested_a_rematch;
        public string accept;
        public string decline;
        public string canceled_the_rematch_request;

        public string canceled_the_game_request;

        /// <summary>
        /// Texts for inviting friends, sharing results and challenge messages. challeng_msg1 to
        /// challeng_msg4 are four separate strings.
        /// </summary>
        public string quickmatch;
        public string playfriends;
        public string fb_msg1;
        public string fb_msg2;
        public string play;
        public string invitefriend;
        public string invitefriends;
        public string none_of_fb;
        public string no_thanks;
        public string login_to_fb;
        public string continue_waiting;

        public string share_game_result;
        public string share_your_win;
        public string challenge_friend;
        public string send;

        public string stats;

        public string remove_ads0;
        public string remove_ad_msg;
        public string enjoying_game;
        public string rate_us_on_app_store;

        public string challeng_msg1;
        public string challeng_msg2;
        public string challeng_msg3;
        public string challeng_msg4;
        public string has_been_invited;

        public string waiting_on;
        public string to_accept;
        public string please_be_patient;
        public string still_waiting_on;
        public string not_available_msg;

        /// <summary>
        /// Texts for picking a game mode and for progression stages, time-outs and completion.
        /// </summary>
        public string pick_your_game_mode;
        public string news;
        public string infinite;
        public string progression;
        public string choose_your_diff_msg;

        public string progress_through_msg;
        public string stage;
        public string timeup;
        public string out_of_time;
        public string tryagain;
        public string exit;

        public string progression_mode;
        public string finish_before_timeout;

        public string congratulations;
        public string progression_complete;
        public string next_stage;
        public string complete_stage;
        public string continue_playing;
        public string infinite_mode;

        public string multiplayer_stats;
        public string single_player_stats;

        /// <summary>
        /// Texts for locked categories, unlocking them by video, extra time, hints and the timer
        /// toggle.
        /// </summary>
        public string category_locked;
        public string video_unloack_category;
        public string unlock;
        public string watch;

        public string need_extra_time;
        public string video_msg;

        public string cat_unlocked_title;
        public string cat_unlocked_msg;

        public string continues;

        public string new_categories;
        public string lots_of_new;
        public string lock_msg;
        public string watch_a_video;

        public string earn_another;
        public string whach_a_short;
        public string out_of_highlights;

        public string video_hint;
        public string turn_off_timer;
        public string turn_on_timer;
        public string video_desc1;
        public string video_desc2;
        public string video_desc3;
        public string timer_desc;

        /// <summary>
        /// Notification prompt texts, followed by the category-name map keyed by category id.
        /// </summary>
        public string notifications_alert;
        public string notifications_alert1;
        public string yes;
        public string notifications_alert3;
        public string notifications_alert4;

        /// <summary>
        /// Each category's name in this language, keyed by the category's "category" id.
        /// </summary>
        public Dictionary<string, string> categories;
    }
}
