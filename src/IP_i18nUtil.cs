/*
 * Parses a line-based language text into a table of strings and looks them up by scene. The
 * constructor stores the text and parses it once. A line whose first character is a colon switches
 * the current section. A SCENE name sets the key prefix, and UI or INCODE lines are stored under
 * that prefix plus an underscore. GetLocalString looks up keys with the loaded level's name as
 * prefix and GetGlobalString with an empty prefix, so entries placed before any SCENE name act as
 * global.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class IP_i18nUtil{
	public Hashtable hashtable;
	public string textBuffer;
	public IP_i18nUtil(string lngset){
		textBuffer = string.Empty;
		hashtable = new Hashtable();
		textBuffer = lngset;

		ReadLanguageResource();
	}
	public virtual void ReadLanguageResource(){
		string key = null; string val = null;

		string session = string.Empty, sceneName = string.Empty;

		string[] readBuffer = textBuffer.Split('\n');
		for(int i=0; i<readBuffer.Length; i++){
			if(readBuffer[i].Trim() == string.Empty) {
				continue;
			}
			key = string.Empty;
			if(readBuffer[i].IndexOf(":") == 0) {
				// Text after the leading colon, trimmed, becomes the section; a colon preceded by
				// spaces does not start a header.
				key = readBuffer[i].Substring(readBuffer[i].IndexOf(":") + 1);
				key = key.Trim();
				session = key;
				key = string.Empty;
				continue;
			}
			switch(session) {
			case "GLOBAL":
			case "SCENE":
				// GLOBAL and SCENE lines split at the first '=' and both halves are trimmed; UI
				// and INCODE lines below split at the first ':' and are not trimmed.
				if(readBuffer[i].IndexOf("=") != -1) {
					key = readBuffer[i].Substring(0, readBuffer[i].IndexOf("="));
					val = readBuffer[i].Substring(readBuffer[i].IndexOf("=") + 1);
					key = key.Trim();
					val = val.Trim();
				}else{
					Debug.Log("IP_i18nUtil Bad line : "+ readBuffer[i]);
					//잘못된 line
				}
				break;
			case "UI":
			case "INCODE":
				if(readBuffer[i].IndexOf(":") != -1) {
					key = readBuffer[i].Substring(0, readBuffer[i].IndexOf(":"));
					val = readBuffer[i].Substring(readBuffer[i].IndexOf(":") + 1);
				}else{
					Debug.Log("IP_i18nUtil Bad line : "+ readBuffer[i]);
					//잘못된 line
				}
				break;
			default:
				//어느 세션도 아닌 정보
				Debug.Log("IP_i18nUtil Bad Session : "+ session);
				break;
			}

			// key was reset to empty for this line, so blank keys and bad lines store nothing.
			if(key != string.Empty) {
				switch(session) {
					case "":
						Debug.Log("IP_i18nUtil No Session for this line : "+ readBuffer[i]);
					break;
					case "GLOBAL":
						switch(key) {
							case "font":
							break;
							default:
								Debug.Log("IP_i18nUtil Bad line : "+ readBuffer[i]);
							break;
						}
						break;
					case "SCENE":
						switch(key) {
							case "name":
								sceneName = val;
							break;
							default:
								Debug.Log("IP_i18nUtil Bad line : "+ readBuffer[i]);
							break;
						}
						break;
					case "UI":
					case "INCODE":
						// For example ":SCENE", "name=Lobby", ":UI", "start:Go" stores "Go" under
						// "Lobby_start"; a repeated key overwrites the earlier value.
						hashtable[sceneName + "_" + key] = val;
						break;
					default:
						Debug.Log("IP_i18nUtil Bad Session for this line : "+ session+", "+ readBuffer[i]);
						break;
				}
			}
		}
	}
	public virtual string GetLocalString(string key){
		string returnStr = null;
		if(hashtable.ContainsKey(Application.loadedLevelName + "_" + key)) {
			// A form feed in a stored value is returned as a newline.
			returnStr = hashtable[Application.loadedLevelName + "_" + key].ToString().Replace("\f", "\n");
			return returnStr;
		}
		Debug.Log("IP_i18nUtil GetString, No such key "+ Application.loadedLevelName + "_" + key);
		return string.Empty;
	}
	public virtual string GetGlobalString(string key){
		string returnStr = null;
		if(hashtable.ContainsKey("_" + key)) {
			returnStr = hashtable["_" + key].ToString().Replace("\f", "\n");
			return returnStr;
		}
		Debug.Log("IP_i18nUtil GetString, No such key "+ "_" + key);
		return string.Empty;
	}
}
