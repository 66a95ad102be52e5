/*
 * Builds the UI text tables for three languages from resource files of key/string tag pairs, then
 * picks the one matching the saved language. InitializeLanguage reads each file through
 * Secret.JsonReader.GetDictionaryFromJson, copies a fixed set of keys into a
 * LanguageWrapper.Language, and adds one string per category listed in GameData.m_catagories. It
 * therefore needs two earlier calls: GameData.ReadSaveData, which sets GameData.languageName, and
 * GameData.InitilizeData, which fills the category list. The chosen table is kept in the static
 * language field.
 */
using UnityEngine;
using Secret;
using System.Collections.Generic;

/// <summary>
/// Holds no instance state; all of its work goes through the static field and method.
/// </summary>
public class LanguageHandler {

	/// <summary>
	/// Set only when a table's name equals GameData.languageName. If no name matches, it keeps its
	/// earlier value, which is null before the first successful call.
	/// </summary>
	public static LanguageWrapper.Language language;
	
	public LanguageHandler() {
	}

	/// <summary>
	/// Rebuilds all three tables on every call, so calling it again after GameData.languageName
	/// changes switches the active table. A key missing from any of the three files throws
	/// KeyNotFoundException from the dictionary indexer. The method then stops before the selection
	/// loop at the end, and language is left as it was.
	/// </summary>
	public static void InitializeLanguage(){
		
		// The wrapper is local, so only the selected Language outlives this call; the other two
		// tables are built only to be searched.
		LanguageWrapper wrapper = new LanguageWrapper();
		// The array size, the langs list and both loop bounds are each 3, so a fourth language
		// needs all four changed together.
		wrapper.languages = new LanguageWrapper.Language[3];
		
		// These codes form the resource paths, for example "Languages/strings-fr". They are also
		// the names compared with GameData.languageName, whose SaveData default is "eng".
		string[] langs = new string[]{"eng","fr","es"};
		for(int i=0;i<3;++i) {
			// The reader adds pairs with Dictionary.Add, so a key repeated within one file throws
			// ArgumentException. Text outside the first dict block is ignored.
			Dictionary<string,string> strings = Secret.JsonReader.GetDictionaryFromJson("Languages/strings-"+langs[i]);
			
			wrapper.languages[i] = new LanguageWrapper.Language();
			// The name is the only field the selection loop below compares.
			wrapper.languages[i].name = langs[i];
			// Each lookup must match the file's key text exactly, including case and dashes versus
			// underscores, as in "Invite_Friend", "FB-msg1" or "enable-sound".
			wrapper.languages[i].wordsearch = strings["wordsearch"];
			wrapper.languages[i].close_menu = strings["close_menu"];
			wrapper.languages[i].home_menu = strings["home_menu"];
			wrapper.languages[i].achievements_menu = strings["achievements_menu"];
			wrapper.languages[i].fb_share_menu = strings["fb_share_menu"];
			wrapper.languages[i].more_app_menu = strings["more_app_menu"];
			wrapper.languages[i].rate_app_menu = strings["rate_app_menu"];
			wrapper.languages[i].share_menu = strings["share_menu"];
			wrapper.languages[i].leaderboard_menu = strings["leaderboard_menu"];
			wrapper.languages[i].easy = strings["easy"];
			wrapper.languages[i].medium = strings["medium"];
			wrapper.languages[i].hard = strings["hard"];
			wrapper.languages[i].choose_difficulty = strings["choose_difficulty"];
			wrapper.languages[i].play_again = strings["play_again"];
			wrapper.languages[i].return_lobby = strings["return_lobby"];
			wrapper.languages[i].complete = strings["complete"];
			wrapper.languages[i].difficulty = strings["difficulty"];
			wrapper.languages[i].your_time = strings["your_time"];
			wrapper.languages[i].best_time = strings["best_time"];
			

			// This key includes the question mark. GetString returns the text between the tags
			// untrimmed, so the file must spell it the same way.
			wrapper.languages[i].exit_puzzle1 = strings["exit_puzzle?"];
			
			wrapper.languages[i].progress_lost = strings["progress_lost"];
			wrapper.languages[i].keep_playing = strings["keep_playing"];
			// This key ends in a space and is a different entry from "exit_puzzle?" above. A file
			// whose key lacks the trailing space throws here.
			wrapper.languages[i].exit_puzzle2 = strings["exit_puzzle "];
			
			
			wrapper.languages[i].challenge_friends = strings["challenge_friends"];
			wrapper.languages[i].screen_message = strings["screen_message"];
			wrapper.languages[i].app_name = strings["app_name"];
			wrapper.languages[i].fb_login_menu = strings["fb_login_menu"];
			wrapper.languages[i].fb_logout_menu = strings["fb_logout_menu"];

			wrapper.languages[i].won_title = strings["won_title"];
			wrapper.languages[i].lose_title = strings["lose_title"];

			wrapper.languages[i].won_message = strings["won_message"];

			wrapper.languages[i].friends_time = strings["friends_time"];
			wrapper.languages[i].multiplayer = strings["multiplayer"];
			wrapper.languages[i].quick_match = strings["quick_match"];
			wrapper.languages[i].invite_friend = strings["Invite_Friend"];
			wrapper.languages[i].finding_opponent = strings["finding_opponent"];
			
			wrapper.languages[i].you_won = strings["you_won"];
			wrapper.languages[i].you_lose = strings["you_lose"];
			wrapper.languages[i].wins = strings["wins"];
			wrapper.languages[i].rematch = strings["rematch"];
			wrapper.languages[i].request_rematch = strings["request_rematch"];
			wrapper.languages[i].opponent_declined = strings["opponent_declined"];
			wrapper.languages[i].opponent_left = strings["opponent_left"];
			wrapper.languages[i].try_again = strings["try_again"];
			wrapper.languages[i].no_matches = strings["no_matches"];
			

			wrapper.languages[i].exit_multiplayer = strings["exit_multiplayer"];

			wrapper.languages[i].leaving_multiplayer = strings["leaving_multiplayer"];
			wrapper.languages[i].player_left = strings["player_left"];

			wrapper.languages[i].no_internet = strings["no_internet"];
			

			wrapper.languages[i].single_player = strings["single_player"];
			wrapper.languages[i].totalwin = strings["totalwin"];
			wrapper.languages[i].winratio = strings["winratio"];

			wrapper.languages[i].opponent_found = strings["opponent_found"];
			wrapper.languages[i].rematch_accepted = strings["rematch_accepted"];
			wrapper.languages[i].totallosses = strings["totallosses"];
			wrapper.languages[i].gameplayed = strings["gameplayed"];
			wrapper.languages[i].completions = strings["completions"];
			wrapper.languages[i].besttime = strings["besttime"];

			wrapper.languages[i].likeToPlay = strings["likeToPlay"];
			wrapper.languages[i].wantsToPlay = strings["wantsToPlay"];

			wrapper.languages[i].opponent_cancel = strings["opponent_cancel"];
			wrapper.languages[i].recent_opponents = strings["recent_opponents"];
			wrapper.languages[i].fb_friends = strings["fb_friends"];

			wrapper.languages[i].losses = strings["losses"];

			// From here on most keys use dashes, while the field names use underscores.
			wrapper.languages[i].enable_sound = strings["enable-sound"];
			wrapper.languages[i].disable_sound = strings["disable-sound"];
			
			wrapper.languages[i].remove_ads = strings["remove_ads"];
			wrapper.languages[i].restore_purchases = strings["restore_purchases"];


			// The field name toats_stats and the key "toats-stats" must stay as they are, because
			// the key is looked up verbatim.
			wrapper.languages[i].toats_stats = strings["toats-stats"];
			wrapper.languages[i].view_stats = strings["view-stats"];
			wrapper.languages[i].toast_invite = strings["toast-invite"];
			wrapper.languages[i].toast_quickmatch = strings["toast-quickmatch"];
			wrapper.languages[i].toast_recent = strings["toast-recent"];
			wrapper.languages[i].show_me = strings["show-me"];
			wrapper.languages[i].toast_ad = strings["toast-ad"];
			wrapper.languages[i].toast_rate = strings["toast-rate"];


			wrapper.languages[i].enjoying_multiplayer = strings["enjoying-multiplayer"];

			wrapper.languages[i].fb_subtitle = strings["fb-subtitle"];
			wrapper.languages[i].login_to_unlock = strings["login-to-unlock"];
			wrapper.languages[i].fb_login = strings["fb-login"];
			wrapper.languages[i].find_new_opp = strings["find-new-opp"];

			wrapper.languages[i].select_language = strings["select_language"];
			wrapper.languages[i].language_select = strings["language_select"];
			// These three entries are read per language, so each file carries its own label for
			// every selectable language.
			wrapper.languages[i].lang_1 = strings["lang-1"];
			wrapper.languages[i].lang_2 = strings["lang-2"];
			wrapper.languages[i].lang_3 = strings["lang-3"];
			
			wrapper.languages[i].you = strings["you"];
			wrapper.languages[i].app_header = strings["app-header"];
			wrapper.languages[i].guest = strings["guest"];

			wrapper.languages[i].requested_a_rematch = strings["requested-a-rematch"];
			wrapper.languages[i].accept = strings["accept"];
			wrapper.languages[i].decline = strings["decline"];
			wrapper.languages[i].canceled_the_rematch_request = strings["canceled-the-rematch-request"];
			wrapper.languages[i].canceled_the_game_request = strings["canceled-the-game-request"];
			wrapper.languages[i].quickmatch = strings["quickmatch"];
			wrapper.languages[i].playfriends = strings["playfriends"];
			wrapper.languages[i].fb_msg1 = strings["FB-msg1"];
			wrapper.languages[i].fb_msg2= strings["FB-msg2"];
			wrapper.languages[i].play = strings["play"];
			wrapper.languages[i].invitefriend = strings["invitefriend"];
			wrapper.languages[i].invitefriends = strings["invitefriends"];
			wrapper.languages[i].none_of_fb = strings["none_of_fb"];
			wrapper.languages[i].no_thanks = strings["no_thanks"];
			wrapper.languages[i].login_to_fb = strings["login-to-fb"];
			wrapper.languages[i].continue_waiting = strings["continue-waiting"];
			wrapper.languages[i].share_game_result = strings["share-game-result"];
			wrapper.languages[i].share_your_win = strings["share-your-win"];
			wrapper.languages[i].challenge_friend = strings["challenge-friend"];
			wrapper.languages[i].send = strings["send"];
			wrapper.languages[i].stats = strings["stats"];
			// The key ends with a question mark, so it differs from "remove_ads" read earlier into
			// a separate field.
			wrapper.languages[i].remove_ads0 = strings["remove-ads?"];
			wrapper.languages[i].remove_ad_msg = strings["remove-ad-msg"];
			wrapper.languages[i].enjoying_game = strings["enjoying-game"];
			wrapper.languages[i].rate_us_on_app_store = strings["rate-us-on-app-store"];
			wrapper.languages[i].challeng_msg1 = strings["challeng-msg1"];
			wrapper.languages[i].challeng_msg2 = strings["challeng-msg2"];
			wrapper.languages[i].challeng_msg3 = strings["challeng-msg3"];
			wrapper.languages[i].challeng_msg4 = strings["challeng-msg4"];


			wrapper.languages[i].has_been_invited = strings["has-been-invited"];
			wrapper.languages[i].waiting_on = strings["waiting-on"];
			wrapper.languages[i].to_accept = strings["to-accept"];
			wrapper.languages[i].please_be_patient = strings["please-be-patient"];
			wrapper.languages[i].still_waiting_on = strings["still-waiting-on"];
			wrapper.languages[i].not_available_msg = strings["not-available-msg"];


			wrapper.languages[i].pick_your_game_mode = strings["pick-your-game-mode"];
			// The field is named news but reads the key "new"; continues below likewise reads
			// "continue".
			wrapper.languages[i].news = strings["new"];
			wrapper.languages[i].infinite = strings["infinite"];
			wrapper.languages[i].progression = strings["progression"];
			wrapper.languages[i].choose_your_diff_msg = strings["choose-your-diff-msg"];
			wrapper.languages[i].progress_through_msg = strings["progress-through-msg"];
			wrapper.languages[i].stage= strings["stage"];
			wrapper.languages[i].timeup = strings["timeup"];
			wrapper.languages[i].out_of_time = strings["out-of-time"];
			wrapper.languages[i].tryagain = strings["tryagain"];
			wrapper.languages[i].exit = strings["exit"];

			wrapper.languages[i].progression_mode = strings["progression-mode"];
			wrapper.languages[i].finish_before_timeout = strings["finish-before-timeout"];
			wrapper.languages[i].congratulations = strings["congratulations"];
			wrapper.languages[i].progression_complete = strings["progression-complete"];
			wrapper.languages[i].next_stage = strings["next-stage"];
			wrapper.languages[i].complete_stage = strings["complete-stage"];
			wrapper.languages[i].continue_playing = strings["continue-playing"];
			wrapper.languages[i].infinite_mode = strings["infinite-mode"];
			

			wrapper.languages[i].multiplayer_stats = strings["multiplayer_stats"];
			wrapper.languages[i].single_player_stats = strings["single_player_stats"];


			wrapper.languages[i].category_locked = strings["category_locked"];
			// Key spellings such as "video_unloack_category" and "whach-a-short" are used verbatim
			// and must match the resource files.
			wrapper.languages[i].video_unloack_category = strings["video_unloack_category"];
			wrapper.languages[i].unlock = strings["unlock"];
			wrapper.languages[i].watch = strings["watch"];
			wrapper.languages[i].need_extra_time = strings["need_extra_time"];
			wrapper.languages[i].video_msg = strings["video_msg"];
			wrapper.languages[i].cat_unlocked_title = strings["cat_unlocked_title"];
			wrapper.languages[i].cat_unlocked_msg = strings["cat_unlocked_msg"];
			wrapper.languages[i].continues = strings["continue"];
			wrapper.languages[i].new_categories = strings["new_categories"];
			wrapper.languages[i].lots_of_new = strings["lots_of_new"];
			wrapper.languages[i].lock_msg = strings["lock_msg"];



			wrapper.languages[i].watch_a_video = strings["watch-a-video"];
			wrapper.languages[i].earn_another = strings["earn-another"];
			wrapper.languages[i].whach_a_short = strings["whach-a-short"];
			wrapper.languages[i].out_of_highlights = strings["out-of-highlights"];
			wrapper.languages[i].video_hint = strings["video-hint"];
			wrapper.languages[i].turn_off_timer = strings["turn-off-timer"];
			wrapper.languages[i].turn_on_timer = strings["turn-on-timer"];
			
			
			wrapper.languages[i].video_desc1 = strings["video-desc-1"];
			wrapper.languages[i].video_desc2 = strings["video-desc-2"];
			wrapper.languages[i].video_desc3 = strings["video-desc-3"];
			wrapper.languages[i].timer_desc = strings["timer-desc"];
			wrapper.languages[i].yes = strings["yes"];

			wrapper.languages[i].notifications_alert = strings["notifications-alert"];
			wrapper.languages[i].notifications_alert1 = strings["notifications-alert-1"];
			wrapper.languages[i].notifications_alert3 = strings["notifications-alert-3"];
			wrapper.languages[i].notifications_alert4 = strings["notifications-alert-4"];

			// The table also holds one entry per category, keyed by the category id.
			wrapper.languages[i].categories = new Dictionary<string, string>();
			// If GameData.m_catagories is still null because InitilizeData has not run, this
			// foreach throws NullReferenceException. Every category id must also be a key in all
			// three language files, or the indexer throws.
			foreach (Dictionary<string, object> category in GameData.m_catagories) {
				// A category entry without a "category" field throws here. Two categories with the
				// same id do not throw: the indexer assignment stores the same strings[id] text
				// again.
				string id = category["category"].ToString();
				wrapper.languages[i].categories[id] = strings[id];
			}
		}
		
		
		// The first name equal to GameData.languageName wins. For example, "fr" stops at index 1,
		// while an unknown code such as "de" leaves language untouched.
		for(int i = 0; i< 3; i++){
			if(wrapper.languages[i].name == GameData.languageName){
				LanguageHandler.language = wrapper.languages[i];
				break;
			}
		}
	}
}
