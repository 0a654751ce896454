using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
#if UNITY_STANDALONE
using Steamworks;
#endif
public partial class Draw : MonoBehaviour
{
	public void RebuildText(){
		ClearSelected();

		if (text_tag.Contains("a")){
			foreach (AlienCharacter alien_c in alien_slots)
			{
				alien_c.gameObject.SetActive(false);
				alien_c.txt.gameObject.SetActive(false);
			}
		}else{
			foreach (AlienCharacter alien_c in alien_slots)
			{
				if (alien_c.sector == "right_text_up" || alien_c.sector == "right_text_down")
				{
 					alien_c.gameObject.SetActive(false);
					alien_c.txt.gameObject.SetActive(false);
				}
			}
		}
		if (example){
			List<string> example_words=new List<string>();
			foreach (string search_key in Global.alien_text.Keys)
			{
				if (!Global.alien_text[search_key].category.Contains("token")){
					example_words.Add(search_key);
				}
			}
			Debug.Log(example_words.Count);
			for (int i=0;i<200;i++){
				int a =UnityEngine.Random.Range(0, example_words.Count); 
				string b=example_words[a];
				example_words[a]=example_words[i];
				example_words[i]=b;
			}
			string showtext="";
			foreach (string word in example_words){
				showtext+=word+" ";
			}
			Debug.Log(showtext);
			ui_line_h.gameObject.SetActive(false);
			ui_line_r.gameObject.SetActive(false);
			ui_line_v.gameObject.SetActive(false);
			if (showdict){
				alien_right_text_down=Write(showtext,24,0,8,true,true,true, text_linewidth,"righttextdown",1f, true, 9, currentrightpage);
			}
			return;
		}
		string[] entry_parts=text_history[currenttext].Split("&");

		slots=new List<AlienCharacter>();
		left_title=entry_parts[0];
		left_message_text=entry_parts[1];
		isQuiz=false;
		var maxpage=0;
		if (current_page=="language de book"||IsEditNote()){
			right_text_up_line=4;
			if (current_page=="language de book"){
				right_title=current_page;
				
			}else{
				right_title="";
			}
			right_message_text_up="";
			right_message_text_down="";
			
			right_menu_text="tutorial leave";
			if (!Global.isDemo){
				right_menu_text="all know unknow tutorial leave";
			}else{
				hide_unknown_word_indict=1;
			}
			if (IsEditNote()){
				right_menu_text="anti wordline empty erase clonefrom clone destroy tutorial leave";	
				Global.UpdateDict(0);
			}else{
				
				Global.UpdateDict(hide_unknown_word_indict);
			}
			if (current_category>=Global.dict_up.Count || current_category<-1){
				current_category=-1;
			}
			if (current_page=="language de book" && Global.alien_text.ContainsKey(entry_parts[0]) && !dict_free_page){
				if (Global.word_in_dict.Contains(entry_parts[0]) || !Global.alien_text[entry_parts[0]].category.Contains(current_categoryname) || Global.dict_up.Count <= current_category || current_category < 0 || Global.dict_up[current_category] != current_categoryname ){
					if (current_category == -1 || !Global.dict_down[current_category].Contains(entry_parts[0])){	
						current_category = -1;
						for (int i = 0; i < Global.dict_down.Count; i++) {
							if (Global.dict_up[i] == current_categoryname && Global.alien_text[entry_parts[0]].category.Contains(current_categoryname) && Global.dict_down[i].Contains(entry_parts[0]))
							{
								current_category = i;
								break;
							}
						}
						if (current_category == -1){
							for (int i = 0; i < Global.dict_down.Count; i++) {
								if (Global.dict_up[i] == Global.alien_text[entry_parts[0]].category[0] && Global.dict_down[i].Contains(entry_parts[0]))
								{
									current_category = i;
									current_categoryname=Global.dict_up[i];
									break;
								}
							}
						}
						if (current_category >= 0){
							currentrightpageup = current_category/48;
						}
						if (currentrightpageup <= -1 || currentrightpageup > (Global.dict_up.Count - 1)/48){	
							if (selected_character != "" && Global.alien_text.ContainsKey(selected_character) && !Global.alien_text[selected_character].category.Contains("token")){
								currentrightpageup =0;
							}
						}
					}
				}
			}
			
			dict_free_page=false;
			for (int i = 0; i < Global.dict_down.Count; i++)
			{
				right_message_text_up+="("+i.ToString()+") "+Global.dict_up[i]+" ";
			}
			maxpage=(Global.dict_up.Count-1)/48;
			if (maxpage<0){
				maxpage=0;
			}
			if (current_category >= 0 && current_category < Global.dict_down.Count)
			foreach (string item in Global.dict_down[current_category]){
				if (Global.alien_text[item].category[0] != "token"){
					right_message_text_down+=item+" ";
				}
			}
		}
		else if (current_page=="page mark ness"){
			right_title="page mark ness";
			right_menu_text="tutorial leave";
			right_message_text_up="";
			right_message_text_down="";
			right_text_up_line = 0;
			foreach (string item in Global.savedata.bookmark.Keys){
				right_message_text_down+=item+" newline ";
			}
			if (Global.savedata.bookmark.Keys.Count == 0){
				right_message_text_down += "page mark ness inexist";
			}
		}
		else if (current_page=="page for write"){
			right_title="page for write";
			right_menu_text="new tutorial leave";
			right_message_text_up="";
			right_message_text_down="";
			right_text_up_line = 0;
			foreach (string item in Global.savedata.notebook2.Keys){
				right_message_text_down+=item+" newline ";
			}
		}
		else if (current_page=="explorer by word"){
			right_title=adv.CurrentScene.title(adv);
			right_menu_text="again tutorial leave";
			right_message_text_up=adv.CurrentScene.GetDescription(adv);
			right_message_text_down="";
			if (adv.CurrentScene.title(adv) != "explorer by word"){
				right_message_text_down+="talk move property ";
			}
			foreach (Option item in adv.CurrentScene.GetOptions(adv))
			{
				if (item.tag==""){
					right_message_text_down+=item.text+" ";
				}
			}
			right_message_text_down += "newline ";
			if (adv.tag=="property"){
				foreach (Item item in adv.Inventory)
				{
					if (item.visible){
						right_message_text_down+=item.name+" ";
					}
				}
			}else{
				foreach (Option item in adv.CurrentScene.GetOptions(adv))
				{
					if (item.tag==adv.tag){	
						right_message_text_down+=item.text+" ";
					}
				}
			}
			right_text_up_line=6;
		}
		else if (current_page=="money enlarge"){
			right_title="money enlarge";
			right_menu_text="tutorial graph leave";
			if (Global.GetDFlag("idlemoney",-1)>=max_idle_money){
				right_title="money enlarge . win";
				right_menu_text="again tutorial graph leave";
				Global.SetWin("money enlarge");
			}
			right_message_text_up="";
			right_message_text_down="";
			var money_text=Global.GetDFlag("idlemoney",-1).ToString();
			if (money_text.Contains("E+")){
				money_text=money_text.Replace("E+","D");
			}else if (money_text.Contains("E")){
				money_text=money_text.Replace("E","D");
			}
			string[] stations="farm market factory lab reactor blackhole dimension".Split(" ");
			right_message_text_down=money_text+" money . "+Idle("realtime").ToString()+" sec";
			List<string> money_tokens =Global.StringToListString(right_message_text_down);
			int glyph_count=0;
			foreach (string token in money_tokens){
				if (!token.Contains("(")) {
					glyph_count+=1;
				}
			}
			if (glyph_count>12){
				right_message_text_down=money_text+" money "+Idle("realtime").ToString()+" sec";
			}
			foreach (string item in stations){
				if (Global.GetDFlag("idlemoney",-1)>=Math.Pow(7,Idle(item+"price")))	{
					right_message_text_down+=" newline "+Idle(item).ToString()+" ?"+item+" . 1e"+Idle(item+"price").ToString()+" price";
				}else{
					right_message_text_down+=" newline "+Idle(item).ToString()+" "+item+" . 1e"+Idle(item+"price").ToString()+" price";
				}
			}
		}
		else if (current_page=="who be liar"){
			right_title=liar.liarCount.ToString()+" person be liar";
			if (liar.state!="") {
				right_title += " . "+liar.state;
			}
			right_menu_text="simple difficult answer tutorial leave";
			if (liar.Count() != liar.liarCount){
				right_menu_text="simple difficult . tutorial leave";
			}
			string input_text="";
			foreach (Clue item in liar.clues)
			{
				input_text+="("+item.player.ToString()+") "+item.Print()+" newline ";
			}
			List<string> liar_candidates=new List<string>();
			for (int i=0;i<liar.guess.Length;i++){
				if (!liar.guess[i]){
					liar_candidates.Add("p"+(i+1).ToString());
				}
			}
			if (liar_candidates.Count==0){
				input_text+="who be liar";
			}
			if (liar_candidates.Count==1){
				input_text+=liar_candidates[0]+" be liar";
			}
			if (liar_candidates.Count==2){
				input_text+=liar_candidates[0]+" and "+liar_candidates[1]+" be liar";
			}
			if (liar_candidates.Count==3){
				input_text+=liar_candidates[0]+" . "+liar_candidates[1]+" and "+liar_candidates[2]+" be liar";
			}
			right_message_text_down=Global.ParseString(input_text);
			right_message_text_up="";
			right_text_up_line = 0;
		}
		else if (current_page=="understand rule"){
			right_title="understand rule";

			right_menu_text="tutorial leave";

			if (understand_lv==0){
				string input_text="";
				bool is_win=true;
				for (int i=1;i<=7;i++){
					if (!Global.GetWin("understand"+i.ToString())){
						input_text+="stage "+i.ToString()+" newline ";
						is_win=false;
					}else{
						input_text+="WIN stage "+i.ToString()+" newline ";
					}
				}
				right_message_text_down=Global.ParseString(input_text);
				right_message_text_up="";
				right_text_up_line = 0;
				if (is_win){
					Global.SetWin("understand rule");
				}
			}else{
				right_title="understand rule . stage "+understand_lv.ToString();
				string input_text="";
				for (int i=0;i<understand_history.Count;i++){
					List<int> t=understand_history[i];
					if (t[0] == -1){
						input_text+="start test newline ";
					}else if (t[0] == -2){
						input_text+="win test newline ";
						input_text+="hide de rule be "+Understand.Solution(understand_lv);
					}else if (t[0] == -3){
						input_text+="fail test newline ";
					}else{
						foreach (int tt in t)
						{
							input_text+=tt.ToString()+" ";
						}
						if (t.Count==3){
							if (i!=understand_history.Count-1 || understand_test==0){
								if (Understand.UnderstandCheck(t,understand_lv)){
									input_text+="yes ";
								}else{
									input_text+="no ";
								}
							}
						}
						input_text+="newline ";
					}
				}
				right_message_text_up="";
				right_message_text_down=input_text;
				right_text_up_line = 1;
				if (understand_test==0){
					right_message_text_up="1 2 3 4 5 6 7 erase . . . understand";
				}else{
					right_message_text_up="yes no";
				}
			}
		}
		else if (current_page=="2e1 detrap de variant"){
			right_title="2e1 detrap de variant";
			if (MV.current_variant != ""){
				if (MV.current_variant == "[V]"){
					right_title="vanilla detrap";
				}else{
					right_title="detrap de "+MV.variants[MV.current_variant]+" variant";
				}
				right_text_up_line = 3;
				if (MV.state != ""){
					right_title+=" . "+MV.state;
					right_menu_text="again tutorial leave";
				}else if (MV.prev.Count > 0){
					right_menu_text="answer erase anti tutorial leave";
				}else{
					right_menu_text="answer erase . tutorial leave";
				}
				right_message_text_down=MV.GetBoard();
				right_message_text_up=MV.GetInfo();
			}else{
				right_text_up_line = 0;
				right_message_text_down="";
				right_message_text_up="";
				right_menu_text="tutorial leave";
				bool win_all=true;
				foreach (string t in MV.variants.Keys)
				{
					if (Global.GetWin("mv"+t)){
						right_message_text_down+="WIN "+MV.variants[t]+" newline ";
					}else{
						right_message_text_down+=MV.variants[t]+" newline ";
						win_all=false;
					}
				}
				if (win_all){
					Global.SetWin("2e1 detrap de variant");
				}
			}
		}
		else if (current_page=="1e1 de sequence"){
			right_text_up_line = 7;
			right_title="1e1 de sequence";
			bool win_sq=true;
			for (int i=0;i<7;i++){
				if (seq7_card[i] != i+1){
					win_sq=false;
				}
			}
			if (win_sq){
				right_title+=" . win";
				Global.SetWin("1e1 de sequence");
			}
			string input_text="";
			string displaycard="";
			for (int i=0;i<7;i++){
				input_text+="*"+i.ToString()+" "+seq7_card[i].ToString()+" ";
				displaycard+="*"+i.ToString()+" "+seqcards[seq7_card[i]-1]+" ";
			}
			right_message_text_up=input_text+"newline "+displaycard+" newline newline locate card by enlarge de sequence for win";
			right_message_text_down="again";
			right_menu_text="tutorial graph leave";
		}
		else if (current_page=="1e1 planet card"){
			right_title="1e1 planet card";
			right_menu_text="tutorial leave";
			string[,] displaycard=new string[8,12];
			
			displaycard[0,0]="opponent";
			displaycard[6,0]="player";
			for (int i=0;i<9;i++){
				displaycard[6,i+2]=DisplaySevenCard(sevenp2[i],true);
				displaycard[7,i+2]=DisplaySevenCard(sevenp2[i],false);
			}
			if (seven_give != -1){
				displaycard[0,seven_give+2]="give";
				if (known_card >= 0){
					displaycard[0,seven_take+2]=DisplaySevenCard(known_card,true);
					displaycard[1,seven_take+2]=DisplaySevenCard(known_card,false);
				}else{
					displaycard[0,seven_take+2]="new";
					displaycard[1,seven_take+2]="card";
				}
			}
			if (sevengamestate=="player2") {
				displaycard[6,11]="join";
				displaycard[7,11]="right";
			} else if (sevengamestate=="player3") {
				displaycard[6,11]=DisplaySevenCard(sevenp2[9],true);
				displaycard[7,11]=DisplaySevenCard(sevenp2[9],false);
			}
			if (sevengamestate!="player3" || sv_from_deck){
				displaycard[3,2]="(discard) "+DisplaySevenCard(sevendiscard,true);
				displaycard[4,2]="(discard) "+DisplaySevenCard(sevendiscard,false);	
			}
			if (sevengamestate=="player2" && sv_from_deck) {
				displaycard[3,4]="(deck) "+DisplaySevenCard(sevennewcard,true);
				displaycard[4,4]="(deck) "+DisplaySevenCard(sevennewcard,false);	
			}else{
				displaycard[3,4]="(deck) take";
				displaycard[4,4]="(deck) card ";
			}
			
			if (sevengamestate=="win"){
				right_title="1e1 planet card . win";
				right_menu_text="again tutorial leave";
			}
			if (sevengamestate=="lose"){
				right_title="1e1 planet card . fail";
				right_menu_text="again tutorial leave";
			}
			if (sevengamestate=="tie"){
				right_title="1e1 planet card . tie";
				right_menu_text="again tutorial leave";
			}
			if (sevengamestate=="win" || sevengamestate=="lose" || sevengamestate=="tie"){
				for (int i=0;i<9;i++){
					displaycard[0,i+2]=DisplaySevenCard(sevenp1[i],true);
					displaycard[1,i+2]=DisplaySevenCard(sevenp1[i],false);
				}
				displaycard[0,11]="";
				displaycard[1,11]="";
			}
			string input_text="";
			for (int i=0;i<8;i++){
				if (i==2){
					input_text+=seveninfo1+" newline ";
				}else if (i==5){
					input_text+=seveninfo2+" newline ";
				}else{
					for (int j=0;j<12;j++){
						if (displaycard[i,j]==null && (j < 5 || i <= 2)) {
							input_text+=". ";
						}else{
							input_text+=displaycard[i,j]+" ";	
						}
						
					}
					if (i==3) {
						input_text+=" . deck have "+Global.ParseString(sevendeck.Count.ToString())+" card ";
					}
					if (i!=8) {
							input_text+="newline ";
					}
				}
			}
			right_message_text_down=input_text;
		}
		else if (current_page == "no pair game"){
			right_text_up_line = 7;
			right_title="no pair";
			score = 0;
			int nopair_rounds = 0;
			int maxscore = 0;
			right_message_text_up="";
			for (int i = 0; i < nopair_history.Count; i++) {
				bool has_no_pair = true;
				int this_score= 0;
				for (int j = 0; j < nopair_history[i].Count; j++) {
					this_score += nopair_history[i][j];
					right_message_text_up+=nopair_history[i][j].ToString()+" ";
					for (int k = j+1; k < nopair_history[i].Count; k++) {
						if ( nopair_history[i][j] == nopair_history[i][k]) {
							has_no_pair = false;
						}
					}
				}
				if (has_no_pair) {
					if (nopair_history[i].Count >= 1) {
						nopair_rounds += 1;
					}
					if (this_score > maxscore){
						maxscore = this_score;
					}
					if (career.StartsWith("trader")){
						this_score+=nopair_history[i].Count;
					}
					if (i != nopair_history.Count - 1) {
						right_message_text_up+=". score "+this_score.ToString()+" ";
					}
					score+=this_score;

				} else {
					if (i != nopair_history.Count - 1) {
						right_message_text_up+=". pair ";
					}
					if (career.StartsWith("warrior")){
						score+=nopair_history[i].Count;
						if (i != nopair_history.Count-1){
							right_message_text_up+=nopair_history[i].Count.ToString()+" ";

						}
					}
				}
				if (i != nopair_history.Count - 1) {
					right_message_text_up+="newline ";
				}
			}
		
			if (career.StartsWith("artist")){
				score+=maxscore;
			}
			if (career.StartsWith("farmer")){
				score+=nopair_rounds*nopair_rounds;
			}
			if (nopair_history.Count == 6){
				right_message_text_down=". . again career";
				if ( Global.GetFlag(career.Split(' ')[0]+" pair",0) < score){
					highscore_pairgame=2;
					Global.SetFlag(career.Split(' ')[0]+" pair",score);
					Global.SaveGame();
				}else{
					if (highscore_pairgame==0){
						highscore_pairgame=1;
					}
				}
			}else if (nopair_history[nopair_history.Count - 1].Count == 0){
				right_message_text_down="take";
			}else if (nopair_history[nopair_history.Count - 1].Count == 7){
				right_message_text_down=". stop";
			}else{
				right_message_text_down="take stop";
			}
			
			if (nopair_history.Count == 6) {
				if (highscore_pairgame == 2){
					right_message_text_up=career+" newline "+score.ToString()+" score . most score newline "+right_message_text_up;
				}else{
					right_message_text_up=career+" newline "+score.ToString()+" score . game end newline "+right_message_text_up;
				}
				string toshow="";
				toshow +="vanilla . "+Global.GetFlag("vanilla pair",0).ToString()+" newline ";
				toshow +="trader . "+Global.GetFlag("trader pair",0).ToString()+" newline " ; 
				toshow +="warrior . "+Global.GetFlag("warrior pair",0).ToString()+" newline ";
				toshow +="farmer . "+Global.GetFlag("farmer pair",0).ToString()+" newline ";
				toshow +="artist . "+Global.GetFlag("artist pair",0).ToString();
				
					
				
				PushLeftText("no pair de most score",toshow);
				
				left_message_text = toshow;
				left_title="no pair de most score";
				if (score>=49){
					Global.SetWin("no pair");
				}
			}else{
				right_message_text_up=career+" newline "+score.ToString()+" score newline "+right_message_text_up;
			}
			right_menu_text="tutorial most leave";
		}else if (current_page == "hero de arena game"){
			right_text_up_line = 7;
			right_menu_text="tutorial graph leave";
			string win_fail="";
			if (arena_prev_move == "fight") {
				arena_prev_move = "";
				arena_mp[0] -= arena_act_cost[arena_newact[0]];
				arena_mp[1] -= arena_act_cost[arena_newact[1]];
				
				for (int i=0;i<2;i++) {
					arena_prev_move+=arena_player[i]+" choose "+arena_act2[arena_newact[i]]+" newline ";
				}
				if (arena_newact[0] == arena_newact[1]) { //both player perform same action
					if (arena_newact[0] == 0) {
						arena_mp[0]+=2;
						arena_mp[1]+=2;
						arena_prev_move+="pair player take 2 energy";
					} else if (arena_newact[0] >= 3){
						bool no_arena_leader=true;
						for (int i=0;i<2;i++){
							if (arena_player[i] == "arena leader") {
								arena_hp[1-i]-=(arena_newact[0]-2);
								no_arena_leader=false;
								arena_prev_move += "same attack no prevent arena leader de attack";
							}
						}
						if (no_arena_leader){
							arena_prev_move += "pair player de same attack prevent other";
						}
					}

				}else { // each player perform different action
					int attacker=1;
					if (arena_newact[0] > arena_newact[1]) {
						attacker=0;
					}
					if (arena_newact[attacker] == 1) {
						arena_prev_move+=arena_player[1-attacker]+" take 2 energy";
						arena_mp[1-attacker]+=2;
					}
					if (arena_newact[attacker] == 2 && arena_newact[1-attacker] == 0) {
						arena_prev_move+=arena_player[1-attacker]+" take 2 energy";
						arena_mp[1-attacker]+=2;
					}
					if (arena_newact[attacker] == 3) { //may be counter attack
						if (arena_newact[1-attacker] == 0){
							if (arena_hp[attacker] <= 2 && arena_player[attacker] == "angry monster") { 
								arena_hp[1-attacker] -=2; //angry monster get more damage if hp < 3
								arena_prev_move+="angry monster destroy 2 blood by skill";
							} else if (arena_player[attacker] == "storm" && storm_attack) { 
								arena_hp[1-attacker] -= 2;//storm get more damage if attack on prev round
								arena_prev_move+="storm destroy 2 blood by skill";
							} else if (arena_player[attacker] == "iceland assassin" && arena_mp[1-attacker] >= 1) { 
								arena_hp[1-attacker] -= 1;// iceland assassin destroy 1 enery in addition
								arena_mp[1-attacker] -= 1;
								arena_prev_move+="iceland assassin destroy 1 blood and 1 energy by skill";
							} else {
								arena_hp[1-attacker] -= 1;
								arena_prev_move+=arena_player[attacker]+" destroy 1 blood";
							}
							if (arena_player[1-attacker] == "rock" && arena_newact[1-attacker] == 0){
								arena_mp[1-attacker]+=2;
								arena_prev_move+=" newline "+arena_player[1-attacker]+" take 2 energy by skill";
							}
						}
						if (arena_newact[1-attacker] == 2){
							if (arena_player[1-attacker]=="cat" && arena_hp[1-attacker]<5){
								arena_hp[1-attacker] += 1;
								arena_hp[attacker] -= 1;
								arena_prev_move+=arena_player[1-attacker]+" destroy 1 blood and cure 1 blood by skill";

							}else{
								arena_hp[attacker] -= 1;
								arena_prev_move+=arena_player[1-attacker]+" destroy 1 blood";
							}
						}
					}
					if (arena_newact[attacker] == 4) { //may be counter attack
						if (arena_newact[1-attacker] == 0 || arena_newact[1-attacker] == 3){
							if (arena_hp[attacker] <= 2 && arena_player[attacker] == "angry monster") { 
								arena_hp[1-attacker] -= 3; //angry monster get more damage if hp < 3
								arena_prev_move+="angry monster destroy 3 blood by skill";
							} else if (arena_player[attacker] == "storm" && storm_attack) { 
								arena_hp[1-attacker] -= 3; //storm get more damage if attack on prev round
								arena_prev_move+="storm destroy 3 blood by skill";
							} else if (arena_player[attacker] == "iceland assassin" && arena_mp[1-attacker] >= 1) { 
								arena_hp[1-attacker] -= 2; // iceland assassin destroy 1 enery in addition
								arena_mp[1-attacker] -= 1;
								arena_prev_move+="iceland assassin destroy 2 blood and 1 energy by skill";
							} else {
								arena_hp[1-attacker] -= 2;
								arena_prev_move+=arena_player[attacker]+" destroy 2 blood";
							}
							if (arena_player[1-attacker] == "rock" && arena_newact[1-attacker] == 0){
								arena_mp[1-attacker]+=2;
								arena_prev_move+=" newline "+arena_player[1-attacker]+" take 2 energy by skill";
							}
						}
						if (arena_newact[1-attacker] == 2){
							if (arena_player[1-attacker]=="cat" && arena_hp[1-attacker]<5){
								arena_hp[1-attacker] += 1;
								arena_hp[attacker] -= 1;
								arena_prev_move+=arena_player[1-attacker]+" destroy 1 blood and cure 1 blood by skill";

							}else{
								arena_hp[attacker] -= 1;
								arena_prev_move+=arena_player[1-attacker]+" destroy 1 blood";
							}
						}
					}
					if (arena_newact[attacker] == 5) { //may be counter attack
						if (arena_newact[1-attacker] == 2){
							if (arena_player[1-attacker]=="cat" && arena_hp[1-attacker]<5){
								arena_hp[1-attacker] += 1;
								arena_hp[attacker] -= 1;
								arena_prev_move+=arena_player[1-attacker]+" destroy 1 blood and cure 1 blood by skill";

							}else{
								arena_hp[attacker] -= 1;
								arena_prev_move+=arena_player[1-attacker]+" destroy 1 blood";
							}
						} else {
							if (arena_hp[attacker] <= 2 && arena_player[attacker] == "angry monster") { 
								arena_hp[1-attacker] -= 4; //angry monster get more damage if hp < 3
								arena_prev_move+="angry monster destroy 4 blood by skill";
							} else if (arena_player[attacker] == "storm" && storm_attack) { 
								arena_hp[1-attacker] -= 4; //storm get more damage if attack on prev round
								arena_prev_move+="storm destroy 4 blood by skill";
							} else if (arena_player[attacker] == "iceland assassin" && arena_mp[1-attacker] >= 1) { 
								arena_hp[1-attacker] -= 3; // iceland assassin destroy 1 enery in addition
								arena_mp[1-attacker] -= 1;
								arena_prev_move+="iceland assassin destroy 3 blood and 1 energy by skill";
							} else {
								arena_hp[1-attacker] -= 3;
								arena_prev_move+=arena_player[attacker]+" destroy 3 blood";
							}
							if (arena_player[1-attacker] == "rock" && arena_newact[1-attacker] == 0){
								arena_mp[1-attacker]+=2;
								arena_prev_move+=" newline "+arena_player[1-attacker]+" take 2 energy by skill";
							}
						}
					}
				}
				storm_attack=false;
				if (arena_player[0] == "storm" && arena_newact[0] >= 3 && arena_newact[0] <= 5) {
					storm_attack=true;
				}
				if (arena_player[1] == "storm" && arena_newact[1] >= 3 && arena_newact[1] <= 5) {
					storm_attack=true;
				}
				if (arena_mp[0] >= 7) {
					arena_mp[0] = 7;
				}
				if (arena_mp[1] >= 7) {
					arena_mp[1] = 7;
				}
				if (arena_hp[0] <= 0) {
					arena_hp[0] = 0;
					win_fail = "fail";
				}
				if (arena_hp[1] <= 0) {
					arena_hp[1] = 0;
					win_fail = "win";
					Global.SetWin("hero "+arena_player[0]);
					if (Global.GetWin("hero big size") && Global.GetWin("hero cat") && Global.GetWin("hero rock") && Global.GetWin("hero arena leader") && Global.GetWin("hero angry monster")){
						Global.SetWin("hero de arena");
					}
				}
			}
			right_title="hero de arena";
			if (win_fail == "win" || win_fail == "fail") {
				right_title+=" . "+win_fail;
				right_message_text_down="career";
			} else {
				right_message_text_down="enlarge 0 small 1 big 3 most 5 defend 0 parry 2";
			}
			if (arena_player[0].Contains(" ")) {
				right_message_text_up=arena_player[0]+" . . . vs . . . . ";
			} else {
				right_message_text_up=arena_player[0]+" . . . . vs . . . . ";
			}
			if (arena_player[1].Contains(" ")) {
				right_message_text_up+=arena_player[1];
			} else {
				right_message_text_up+=". "+arena_player[1];
			}
			
			right_message_text_up+=" newline "+arena_hp[0].ToString()+" blood . "+arena_mp[0].ToString()+" energy . . "+arena_hp[1].ToString()+" blood . "+arena_mp[1].ToString()+" energy ";
			if (arena_player[0] == "big size"){
				right_message_text_up+=" newline you start by 3 energy and 6 blood";
			}
			if (arena_player[0] == "angry monster"){
				right_message_text_up+=" newline if blood lessthan 3 . you de attack destroy 1 more blood";
			}
			if (arena_player[0] == "cat"){
				right_message_text_up+=" newline if you parry . cure 1 blood";
			}
			if (arena_player[0] == "arena leader"){
				right_message_text_up+=" newline same attack no prevent you de attack";
			}
			if (arena_player[0] == "rock"){
				right_message_text_up+=" newline opponent de attack cannot prevent you de enlarge";
			}
			if (arena_player[0] == "iceland assassin"){
				right_message_text_up+=" newline you de attack also destroy 1 energy";
			}
			if (arena_player[0] == "storm"){
				right_message_text_up+=" newline you destroy 1 more blood if you attack on prev round";
			}
			if (arena_player[1] == "big size"){
				right_message_text_up+=" newline opponent start by 3 energy and 6 blood";
			}
			if (arena_player[1] == "angry monster"){
				right_message_text_up+=" newline if blood lessthan 3 . opponent de attack destroy 1 more blood";
			}
			if (arena_player[1] == "cat"){
				right_message_text_up+=" newline if opponent parry . cure 1 blood";
			}
			if (arena_player[1] == "arena leader"){
				right_message_text_up+=" newline same attack no prevent opponent de attack";
			}
			if (arena_player[1] == "rock"){
				right_message_text_up+=" newline you de attack cannot prevent opponent de enlarge";
			}
			if (arena_player[1] == "iceland assassin"){
				right_message_text_up+=" newline opponent de attack also destroy 1 energy";
			}
			if (arena_player[1] == "storm"){
				right_message_text_up+=" newline opponent destroy 1 more blood if opponent attack on prev round";
			}
			right_message_text_up+=" newline "+arena_prev_move;
		}else {
			right_text_up_line = 0;
			right_title=Global.MergeString(Global.ReverseParse(current_page));
			right_message_text_up="";
			right_message_text_down=Global.GetInfo("alieninfo",right_title);
			if (current_page=="modify game"){
				if (Global.CountWin("arithmetic riddle") < 11 && Global.CountWin("mechanics riddle") < 5 && Global.CountWin("electricity riddle") < 3 && Global.CountWin("thermology riddle") < 2){
					right_message_text_down=Global.GetInfo("alieninfo","modify game 0");
				}
			}
			right_menu_text="tutorial home leave";
			if (current_page == "no pair") {
				right_menu_text="tutorial most leave";
			}
			if (current_page == "hero de arena") {
				right_title="hero de arena . choose career";
				right_menu_text="tutorial graph leave";
				if (Global.GetWin("hero big size")){
					right_message_text_down=right_message_text_down.Replace("big size","(win) big size");
				}
				if (Global.GetWin("hero angry monster")){
					right_message_text_down=right_message_text_down.Replace("angry monster","(win) angry monster");
				}
				if (Global.GetWin("hero arena leader")){
					right_message_text_down=right_message_text_down.Replace("arena leader","(win) arena leader");
				}
				if (Global.GetWin("hero rock")){
					right_message_text_down=right_message_text_down.Replace("rock","(win) rock");
				}
				if (Global.GetWin("hero cat")){
					right_message_text_down=right_message_text_down.Replace("cat","(win) cat");
				}
				if (Global.GetWin("hero iceland assassin")){
					right_message_text_down=right_message_text_down.Replace("iceland assassin","(win) iceland assassin");
				}
				if (Global.GetWin("hero storm")){
					right_message_text_down=right_message_text_down.Replace("storm","(win) storm");
				}
			}
			if (current_page == "home"){
				right_menu_text="tutorial end";
			}
			if (Global.CountWin("geometry riddle") >= 5 && CurrentPageIsMessage() && !Global.isDemo){
				if (!Global.savedata.bookmark.ContainsKey(Global.ReverseParseToString(current_page)) && !Global.savedata.bookmark.ContainsKey(Global.ReverseParseToString(current_page + " . "+(currentrightpage + 1).ToString()))) {
					right_menu_text="mark tutorial leave";
				} else {
					right_menu_text="unmark tutorial leave";
				}
			}
			string[] lines=right_message_text_down.Split(" newline ");
			int links_win_state = 0;
			for (int i = 0; i < lines.Length; i++){
				string line = lines[i];
				if (line.StartsWith("[")){
					line=line.Substring(line.IndexOf("]")+2);
				}
				if ( Global.RemoveBracket(line,true).Contains("riddle-")|| current_page=="small game" || CurrentPageIsMenu()) {
					if (Global.GetWin(line)){
						lines[i]="(win) "+lines[i];
						if (links_win_state == 0) {
							links_win_state = 2;
						}
					}else{
						links_win_state=1;
					}
				}
			}
			if (links_win_state==2) {
				Global.SetWin(current_page);
			}
			right_message_text_down=string.Join(" newline ",lines);
			if (Global.quiz_supply.ContainsKey(current_page)){
				right_message_text_up=Global.quiz_supply[current_page];
				isQuiz=true;
				right_menu_text="erase tutorial leave";
				string saved_quiz_answer=Global.GetSolution(current_page,"quiz");
				
				string[] answer_words=saved_quiz_answer.Split(" ");
				
				bool is_win=true;
				List<string> quiz_options=new List<string>();
				foreach (string item in Global.quiz_supply[current_page].Split(" "))
				{
					quiz_options.Add(Global.ReverseParseToString(item));
				}
				foreach (string item in answer_words)
				{
					if (!quiz_options.Contains( Global.ReverseParseToString(item) ) && item != "-" &&item != "?" ){
						is_win=false;
						Debug.Log(item+"!!!");
						break;
					}
				}
				if (answer_words.Length != Global.quiz_answer[current_page][0].Split(" ").Length  ){
					is_win=false;
				}
				bool is_correct=false;
				if (is_win) {
					foreach (string answer in Global.quiz_answer[current_page])
					{
						if (answer == saved_quiz_answer){
							is_correct=true;
						}
					}
				} else {
					answer_words=new string[0];
					if ( Global.savedata.solution.ContainsKey(current_page) && Global.savedata.solution[current_page].ContainsKey("quiz")){
						Global.savedata.solution[current_page]["quiz"]="";
					}
				}
				if (Global.CountWin("geometry riddle") >= 5 && CurrentPageIsMessage()  && !Global.isDemo){
					if (Global.savedata.bookmark.ContainsKey(Global.ReverseParseToString(current_page))){
						right_menu_text="unmark erase tutorial leave";
					} else {
						right_menu_text="mark erase tutorial leave";
					}
				}
				
				string[] message_words=right_message_text_down.Split(" ");
				int answer_index=0;

				for (int i=0;i<message_words.Length;i++){
					if (message_words[i].StartsWith("?") && answer_index < answer_words.Length){
						if (answer_words[answer_index] == "-"){
							message_words[i]="?";
						}else{
							message_words[i]="?"+answer_words[answer_index];
						}		
						answer_index+=1;
					}
				}
				Debug.Log(saved_quiz_answer+" ? "+Global.quiz_answer[current_page][0]);
				if (is_correct){
					right_title+=" . win";
					Global.SetWin(current_page);
					Global.SetSolution(current_page,"quizwin",Global.GetSolution(current_page,"quiz"));
					string linking_page="";
					foreach (string page in Global.link_message.Keys)
					{
						if (Global.link_message[page].Contains(current_page)){
							linking_page=page;
						}
					}
					if (!Global.GetWin(linking_page)){
						bool all_linked_won=true;
						foreach (string linked_page in Global.link_message[linking_page])
						{
							if (!Global.GetWin(linked_page)){
								all_linked_won=false;
								break;
							}
						}
						if (all_linked_won){
							Global.SetWin(linking_page);
						}
					}
				}
				right_message_text_down=string.Join(" ",message_words);
			}
		}
		if (current_page=="last riddle"){
			string homeplanet=Global.savedata.dict["homeplanet"].ToLower();
			homeplanet=Regex.Replace(homeplanet, @"\s+", "");
			if (homeplanet== "trappist1e" || homeplanet=="trappist-1e" || homeplanet=="trappist—1e" || homeplanet=="trappist_1e" || homeplanet=="trappist1-e" || homeplanet=="trappist-1-e"){
				right_title+=" . win";
				Global.SetWin(current_page);
			}
		}
		left_message_text=Global.ParseString(left_message_text);
		right_message_text_down=Global.ParseString(right_message_text_down);
		right_message_text_up=Global.ParseString(right_message_text_up);
		left_title=Global.ParseString(left_title);
		right_title=Global.ParseString(right_title);
		if (currentrightpage<0){
			currentrightpage=0;
		}
		if (isQuiz){
			left_message_pos=PosToIntPos(0,1);
			right_title_pos=PosToIntPos(center_line,0);
			right_menu_pos=PosToIntPos(screen_width,0);
			right_message_pos_u=PosToIntPos(center_line,1);
			alien_right_text_up= Write(right_message_text_up,12,right_message_pos_u.x,right_message_pos_u.y,true,true,true, text_linewidth,"righttextup",1f, true, 10,0);
			right_text_up_line = total_line + 1;
			right_message_pos_d=PosToIntPos(center_line,1+right_text_up_line);
			left_menu_pos=PosToIntPos(center_line,0);
			left_title_pos=PosToIntPos(0,0);
			alien_left_text= Write(left_message_text,12,left_message_pos.x,left_message_pos.y,true,true,true, text_linewidth,"lefttext",1f, false, 8, currentleftpage[currenttext]) ;
			alien_left_title= Write(left_title,12,left_title_pos.x,left_title_pos.y,true,true,true, text_linewidth,"lefttitle",1f, false, 10, 0) ;
			alien_right_title= Write(right_title,12,right_title_pos.x,right_title_pos.y,true,true,true, text_linewidth,"righttitle",1f, true, 10,0) ;
			alien_right_text_down= Write(right_message_text_down,12,right_message_pos_d.x,right_message_pos_d.y,true,true,true, text_linewidth,"righttextdown",1f, false, 8-right_text_up_line, currentrightpage);
		}else{
			left_message_pos=PosToIntPos(0,1);
			right_title_pos=PosToIntPos(center_line,0);
			right_menu_pos=PosToIntPos(screen_width,0);
			right_message_pos_u=PosToIntPos(center_line,1);
			right_message_pos_d=PosToIntPos(center_line,1+right_text_up_line);
			left_menu_pos=PosToIntPos(center_line,0);
			left_title_pos=PosToIntPos(0,0);
			if (text_tag.Contains("a")){
			alien_left_text= Write(left_message_text,12,left_message_pos.x,left_message_pos.y,true,true,true, text_linewidth,"lefttext",1f, false, 8, currentleftpage[currenttext] ) ;
			alien_left_title= Write(left_title,12,left_title_pos.x,left_title_pos.y,true,true,true, text_linewidth,"lefttitle",1f, false, 10,0) ;
			alien_right_title= Write(right_title,12,right_title_pos.x,right_title_pos.y,true,true,true, text_linewidth,"righttitle",1f, true, 10,0) ;
			}
			if (current_page == "language de book"||IsEditNote()){
				alien_right_text_up= Write(right_message_text_up,12,right_message_pos_u.x,right_message_pos_u.y,true,true,true, text_linewidth,"righttextup",1f, true, right_text_up_line, currentrightpageup);
				alien_right_text_down= Write(right_message_text_down,12,right_message_pos_d.x,right_message_pos_d.y,true,true,true, text_linewidth,"righttextdown",1f, true, 8-right_text_up_line, 0);
			}else{
				alien_right_text_up= Write(right_message_text_up,12,right_message_pos_u.x,right_message_pos_u.y,true,true,true, text_linewidth,"righttextup",1f, false, right_text_up_line, 0);
				alien_right_text_down= Write(right_message_text_down,12,right_message_pos_d.x,right_message_pos_d.y,true,true,true, text_linewidth,"righttextdown",1f, false, 8-right_text_up_line, currentrightpage);
			}
		}
		text_tag="";
		foreach (AlienCharacter item in alien_left_text)
		{
			if (item.page>leftpagenum){
				leftpagenum=item.page;
			}
		}
		if (leftpagenum < currentleftpage[currenttext] || left_scrolltolast) {
			currentleftpage[currenttext] = leftpagenum;
			foreach (AlienCharacter item in alien_left_text)
			{
				item.gameObject.SetActive(false);
				item.txt.gameObject.SetActive(false);
			}
			alien_left_text= Write(left_message_text,12,left_message_pos.x,left_message_pos.y,true,true,true, text_linewidth,"lefttext",1f, false, 8, currentleftpage[currenttext] ) ;
			left_scrolltolast = false;
		}
		if (current_page == "language de book"){
			if ( currentrightpageup > maxpage){
				currentrightpageup = maxpage;
				foreach (AlienCharacter item in alien_right_text_up)
				{
					item.txt.gameObject.SetActive(false);
					item.gameObject.SetActive(false);
				}
				alien_right_text_up= Write(right_message_text_up,12,right_message_pos_u.x,right_message_pos_u.y,true,true,true, text_linewidth,"righttextup",1f, true, right_text_up_line, currentrightpageup);
			}
			if (currentrightpageup<0) {
				currentrightpageup = 0;
				foreach (AlienCharacter item in alien_right_text_up)
				{
					item.txt.gameObject.SetActive(false);
					item.gameObject.SetActive(false);
				}
				alien_right_text_up= Write(right_message_text_up,12,right_message_pos_u.x,right_message_pos_u.y,true,true,true, text_linewidth,"righttextup",1f, true, right_text_up_line, currentrightpageup);
			}
		}
		if (currentrightpage>rightpagenum || right_scrolltolast ){
			Debug.Log("++");
			currentrightpage=rightpagenum;
			right_scrolltolast = false;
			foreach (AlienCharacter item in alien_right_text_down)
			{
				item.txt.gameObject.SetActive(false);
				item.gameObject.SetActive(false);
			}
			alien_right_text_down= Write(right_message_text_down,12,right_message_pos_d.x,right_message_pos_d.y,true,true,true, text_linewidth,"righttextdown",1f, r_nospacing, 8-right_text_up_line, currentrightpage);
		}
		foreach (AlienCharacter item in alien_right_text_down)
		{
			if (item.page!=currentrightpage){
				item.gameObject.SetActive(false);
			}
		}
		foreach (AlienCharacter item in alien_right_text_up)
		{
			if (item.page!=currentrightpageup){
				item.gameObject.SetActive(false);
			}
		}
		if (right_text_up_line != 0) {
			ui_line_r.gameObject.SetActive(true);
			ui_line_r.SetPosition(0, new Vector2(0, 6.75f - 1.5f * (right_text_up_line + 1)));
			ui_line_r.SetPosition(1, new Vector2(screen_width / 2f, 6.75f - 1.5f * (right_text_up_line + 1)));
		} else {
			ui_line_r.gameObject.SetActive(false);
		}
		if (Global.hideUi){
			ui_line_h.gameObject.SetActive(false);
			ui_line_r.gameObject.SetActive(false);
			ui_line_v.gameObject.SetActive(false);
		}
		if ( currentleftpage[currenttext] < 0) {
			currentleftpage[currenttext] = 0;
		}
		if ( currentleftpage[currenttext] > leftpagenum) {
			currentleftpage[currenttext] = leftpagenum;
		}
		if (currentleftpage[currenttext] == 0) {
			left_menu_text=". ";
		}else {
			left_menu_text="prevword ";
		}
		if (currentleftpage[currenttext] == leftpagenum) {
			left_menu_text+=". ";
		} else {
			left_menu_text+="nextword ";
		}
		Debug.Log(left_title);
		if ( Global.alien_text.ContainsKey(Global.RemoveBracket(left_title))) {
			if ( marked_word != Global.RemoveBracket(left_title)){
				left_menu_text+="mark ";
			}else{
				left_menu_text+="unmark ";
			}
		}
		if (currenttext == 0) {
			left_menu_text+=". ";
		} else {
			left_menu_text+="early ";
		}
		if (currenttext == text_history.Count - 1) {
			left_menu_text+=".";
		} else {
			left_menu_text+="late";
		}
		string pre="";
		int showrightpage=currentrightpage;
		if (current_page=="language de book" || IsEditNote()) {
			showrightpage=currentrightpageup;
		}
		if (showrightpage==0) {
			pre=". ";
		}else {
			pre="prevword ";
		}
		if (showrightpage==rightpagenum){
			pre+=". ";
		} else {
			pre+="nextword ";
		}
		right_menu_text=pre+right_menu_text;
		left_menu_text=Global.ParseString(left_menu_text);
		right_menu_text=Global.ParseString(right_menu_text);
		alien_left_menu=Write(left_menu_text,12,left_menu_pos.x,left_menu_pos.y,false,true,true,text_linewidth,"leftmenu",1f,true,10, 0);
		alien_right_menu=Write(right_menu_text,12,right_menu_pos.x,right_menu_pos.y,false,true,true,text_linewidth,"rightmenu",1f, true, 10, 0);
		if (current_page=="modify game"){
			foreach (AlienCharacter al in alien_right_text_down)
			{
				if (al.alien_txt == Global.globalData.screen && al.line_str.StartsWith("window")){
					selected.Add(DrawRectRenderer(1f,1f,al.sp.transform.position,2));	
				}
				if (al.alien_txt == Global.globalData.color ){
					selected.Add(DrawRectRenderer(1f,1f,al.sp.transform.position,2));	
				}
				if (al.alien_txt ==Global.globalData.slot.ToString() || (Global.globalData.slot == 7 && al.alien_txt=="1e1" ) ){
					selected.Add(DrawRectRenderer(1f,1f,al.sp.transform.position,2));	
				}
				if (al.line_str.StartsWith("translate")){
					if (al.alien_txt == "yes" && Global.globalData.convert || al.alien_txt == "no" && !Global.globalData.convert){
						selected.Add(DrawRectRenderer(1f,1f,al.sp.transform.position,2));	
					}
				}
				if (al.line_str.StartsWith("tohide")){
					if (al.alien_txt == "yes" && Global.globalData.hidetranslation || al.alien_txt == "no" && !Global.globalData.hidetranslation){
						selected.Add(DrawRectRenderer(1f,1f,al.sp.transform.position,2));	
					}
				}
			}
		}
		if (current_page=="2e1 detrap de variant"){
			if (MV.current_variant != ""){
				for (int i=0;i<5;i++){
					for (int j=0;j<5;j++){
						selected.Add(DrawRectRenderer(1f,1f,new Vector2(0.5f+i,0.25f-j*1.5f),2));	
					}
				}
			}
		}
		if (current_page=="language de book" || IsEditNote()){
			int i=0;
			if (current_page=="language de book") {
				foreach (AlienCharacter al in alien_right_menu)
				{
					if (al.alien_txt=="all" && hide_unknown_word_indict==0) {
						selected.Add(DrawRectRenderer(1f,1f,al.sp.transform.position,2));
					}
					if (al.alien_txt=="know" && hide_unknown_word_indict==1) {
						selected.Add(DrawRectRenderer(1f,1f,al.sp.transform.position,2));
					}
					if (al.alien_txt=="unknow" && hide_unknown_word_indict==2) {
						selected.Add(DrawRectRenderer(1f,1f,al.sp.transform.position,2));
					}
				}
			}
			foreach (AlienCharacter item in alien_right_text_up)
			{
				if (i%48 == current_category%48 && item.alien_txt == current_categoryname)
				{
					selected.Add(DrawRectRenderer(1f,1f,item.sp.transform.position,2));
				}
				if (current_page=="language de book" && marked_word != "") {
					int category_index;
					if (int.TryParse(item.extra_info.Trim(new char[]{'(', ')'} ), out category_index) ){
						if (Global.dict_down[category_index].Contains(marked_word)) {
							item.Highlight(true);
						}else{
							foreach (string word in Global.dict_down[category_index])
							{
								if (Global.word_source_dict[marked_word].Contains(word)) {
									item.Highlight(true);
								}
							}
						}
					}
				}
				i+=1;
				
			}
			foreach (AlienCharacter item in alien_right_text_down)
			{
				if (item.alien_txt == entry_parts[0]){
					selected.Add(DrawRectRenderer(1f,1f,item.sp.transform.position,2));
				}
				if (current_page=="language de book" && marked_word != "") {
					if (Global.word_source_dict[marked_word].Contains(item.alien_txt)) {
						item.Highlight(true);
					}
				}
			}

		}
		if (current_page=="1e1 de sequence"){
			foreach (AlienCharacter item in alien_right_text_up)
			{
				if (item.line == 0){
					selected.Add(DrawRectRenderer(1f,3f,item.sp.transform.position+Vector3.down,2));
				}
			}
		}
		if (current_page=="1e1 planet card"){
			for (int i=14;i<=23;i++){
				selected.Add(DrawRectRenderer(1f,3f,alien_slots[i,1].transform.position+Vector3.down,2));
				selected.Add(DrawRectRenderer(1f,3f,alien_slots[i,7].transform.position+Vector3.down,2));
			}
			selected.Add(DrawRectRenderer(1f,3f,alien_slots[14,4].transform.position+Vector3.down,2));
			selected.Add(DrawRectRenderer(1f,3f,alien_slots[16,4].transform.position+Vector3.down,2));
		}
		if (isQuiz){
			foreach (AlienCharacter item in alien_right_text_up)
			{
				if (item.alien_txt == selected_character){
					selected.Add(DrawRectRenderer(1f,1f,item.sp.transform.position,2));
				}
			}
		}
		if (CurrentPageIsMessage() && currentrightpage == rightpagenum && !Global.GetWin(current_page) && !Global.quiz_supply.ContainsKey(current_page)){
			Global.SetWin(current_page);
		}
	}
}
