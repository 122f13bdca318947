using UnityEngine;
using System.Collections.Generic;

namespace RenvoDex
{	
	public static class DRATADEXHub
	{	
	    
		static string GAME_INDEX = "YOUR_GAME_INDEX";
		// [WARNING] LIVE에서는 사용 금지!
		public static string GAME_DATA_ID = "Tower_Defense_Technica";	
		static string MAIN_ACTIVITY_NAME = "com.galrarex.defensetechnica.normal.freefull.google.global.android.common.DRATADEXHubActivity";		
		static bool USE_TEST_SERVER = false;
			
		public static string RET_RESULT = "result";
		public static string RET_RESULT_SUCCESS = "success";
		public static string RET_RESULT_FAILED = "failed";
			
		public static string RET_FRIENDS = "friend_array";
		public static string RET_PROFILES = "profiles";
			
		public static string RET_MESSAGE = "message";
		public static string RET_REASON = "reason";		
		
		public static string RET_MESSAGE_EVENT_DASHBOARD_LOGIN = "dashboard_login";
		public static string RET_MESSAGE_EVENT_DASHBOARD_LOGOUT = "dashboard_logout";
		public static string RET_MESSAGE_EVENT_JOIN_AS_GUEST = "join_as_guest";	
			
		public static string RET_USER_INFO_UID = "uid";
		public static string RET_USER_INFO_EMAIL = "email";
		public static string RET_USER_INFO_USER_NAME = "username";
		public static string RET_USER_INFO_PHONE_NUMBER = "phone_number";
		public static string RET_USER_INFO_COUNTRY_CODE = "country_code";
		public static string RET_USER_INFO_COUNTRY_NAME = "country_name";
		public static string RET_USER_INFO_AVATAR_URL = "avatar_url";
		public static string RET_USER_INFO_COMMENT = "comment";
		public static string RET_USER_INFO_BIRTHDAY = "birthday";
		public static string RET_USER_INFO_GENDER = "gender";
		public static string RET_USER_INFO_FRIEND_TYPE = "friend_type";
		public static string RET_USER_INFO_FRIEND_COUNT = "friend_count";	
		
		public static string RET_GAMEDATA_CHECK = "gamedata_check";
		public static string RET_GAMEDATA_CHECK_EXIST = "exist";
		public static string RET_GAMEDATA_CHECK_NO_EXIST = "not exist";
		public static string RET_GAMEDATA_DOWNLOAD_DATA = "gamedata_data";
			
		public static string RET_LAST_LOGIN_INFO_EMAIL = "email";
		public static string RET_LAST_LOGIN_INFO_USERNAME = "username";
			
		public static string PROPERTY_UDID = "property_udid";
		public static string PROPERTY_SESSION_KEY = "property_session_key";
		public static string PROPERTY_APPID = "property_appid";				
		public static string PROPERTY_FIND_PASSWORD_URL = "property_find_password_url";
		public static string PROPERTY_SESSION_INFO_JSON = "property_session_info_json";	
			
		public static string SESSION_INFO_UID = "uid";
		public static string SESSION_INFO_DID = "did";
		public static string SESSION_INFO_SESSIONKEY = "sessionkey";	
			
		public static string GENDER_MAN = "M";
		public static string GENDER_FEMALE = "F";
				
	    public static Dictionary<string, int> countries = new Dictionary<string, int>(){				
			{"AF" , 2 }, // Afghanistan term of service 
			{"AX" , 15 }, // Aland Islands term of service 
			{"AL" , 5 }, // Albania term of service 
			{"DZ" , 60 }, // Algeria term of service 
			{"AS" , 11 }, // American Samoa term of service 
			{"AD" , 0 }, // Andorra term of service 
			{"AO" , 8 }, // Angola term of service 
			{"AI" , 4 }, // Anguilla term of service 
			{"AQ" , 9 }, // Antarctica term of service 
			{"AG" , 3 }, // Antigua and Barbuda term of service 
			{"AR" , 10 }, // Argentina term of service 
			{"AM" , 6 }, // Armenia term of service 
			{"AW" , 14 }, // Aruba term of service 
			{"AU" , 13 }, // Australia term of service 
			{"AT" , 12 }, // Austria term of service 
			{"AZ" , 16 }, // Azerbaijan term of service 
			{"BS" , 31 }, // Bahamas term of service 
			{"BH" , 23 }, // Bahrain term of service 
			{"BD" , 19 }, // Bangladesh term of service 
			{"BB" , 18 }, // Barbados term of service 
			{"BY" , 35 }, // Belarus term of service 
			{"BE" , 20 }, // Belgium term of service 
			{"BZ" , 36 }, // Belize term of service 
			{"BJ" , 25 }, // Benin term of service 
			{"BM" , 27 }, // Bermuda term of service 
			{"BT" , 32 }, // Bhutan term of service 
			{"BO" , 29 }, // Bolivia term of service 
			{"BA" , 17 }, // Bosnia and Herzegovina term of service 
			{"BW" , 34 }, // Botswana term of service 
			{"BV" , 33 }, // Bouvet Island term of service 
			{"BR" , 30 }, // Brazil term of service 
			{"IO" , 104 }, // British Indian Ocean Territory term of service 
			{"BN" , 28 }, // Brunei Darussalam term of service 
			{"BG" , 22 }, // Bulgaria term of service 
			{"BF" , 21 }, // Burkina Faso term of service 
			{"BI" , 24 }, // Burundi term of service 
			{"KH" , 115 }, // Cambodia term of service 
			{"CM" , 46 }, // Cameroon term of service 
			{"CA" , 37 }, // Canada term of service 
			{"CV" , 51 }, // Cape Verde term of service 
			{"KY" , 122 }, // Cayman Islands term of service 
			{"CF" , 40 }, // Central African Republic term of service 
			{"TD" , 211 }, // Chad term of service 
			{"CL" , 45 }, // Chile term of service 
			{"CN" , 47 }, // China term of service 
			{"CX" , 52 }, // Christmas Island term of service 
			{"CC" , 38 }, // Cocos (Keeling) Islands term of service 
			{"CO" , 48 }, // Colombia term of service 
			{"KM" , 117 }, // Comoros term of service 
			{"CG" , 41 }, // Congo term of service 
			{"CD" , 39 }, // The terms of Congo, Democratic People's Republic 
			{"CK" , 44 }, // The Cook Islands term of service 
			{"CR" , 49 }, // Costa Rica term of service 
			{"CI" , 43 }, // Cote Of Il·Voire (Ivoire Cote) term of service 
			{"HR" , 96 }, // Croatia term of service 
			{"CU" , 50 }, // The terms of Cuba 
			{"CY" , 53 }, // Cyprus term of service 
			{"CZ" , 54 }, // Czech Republic term of service 
			{"DK" , 57 }, // Denmark term of service 
			{"DJ" , 56 }, // Djibouti term of service 
			{"DM" , 58 }, // Dominica term of service 
			{"DO" , 59 }, // Dominican Republic term of service 
			{"EC" , 61 }, // Ecuador term of service 
			{"EG" , 63 }, // Egypt term of service 
			{"SV" , 207 }, // El Salvador term of service 
			{"GQ" , 86 }, // Equatorial Guinea term of service 
			{"ER" , 65 }, // Eritrea term of service 
			{"EE" , 62 }, // Estonia term of service 
			{"ET" , 67 }, // Ethiopia term of service 
			{"FK" , 70 }, // Falkland Islands, terms of service 
			{"FO" , 72 }, // Faroe Islands term of service 
			{"FJ" , 69 }, // Fiji term of service 
			{"FI" , 68 }, // Finland term of service 
			{"FR" , 73 }, // France term of service 
			{"GF" , 78 }, // Guyanne terms of French 
			{"PF" , 173 }, // Polynesia terms French 
			{"TF" , 212 }, // Land in French Southern Territories terms of service 
			{"GA" , 74 }, // Gabon term of service 
			{"GM" , 83 }, // Gambia term of service 
			{"GE" , 77 }, // Georgia term of service 
			{"DE" , 55 }, // Germany term of service 
			{"GH" , 80 }, // Ghana term of service 
			{"GI" , 81 }, // Gibraltar term of service 
			{"GR" , 87 }, // Greece term of service 
			{"GL" , 82 }, // Greenland term of service 
			{"GD" , 76 }, // Grenada term of service 
			{"GP" , 85 }, // Guadalupe term of service 
			{"GU" , 90 }, // Guam term of service 
			{"GT" , 89 }, // Guatemala term of service 
			{"GG" , 79 }, // Guemeni (Guernsey) term of service 
			{"GN" , 84 }, // Guinea term of service 
			{"GW" , 91 }, // Guinea-Bissau term of service 
			{"GY" , 92 }, // Guyana term of service 
			{"HT" , 97 }, // Haiti term of service 
			{"HM" , 94 }, // The terms of Heard Island and McDonald 
			{"VA" , 232 }, // Vatican City State (Holy See) the term service 
			{"HN" , 95 }, // Honduras term of service 
			{"HK" , 93 }, // Hong Kong term of service 
			{"HU" , 98 }, // Hungary term of service 
			{"IS" , 107 }, // Iceland term of service 
			{"IN" , 103 }, // India term of service 
			{"ID" , 99 }, // Indonesia term of service 
			{"IR" , 106 }, // The terms of Iran 
			{"IQ" , 105 }, // Iraq term of service 
			{"IE" , 100 }, // Ireland term of service 
			{"IM" , 102 }, // Isle of Man term of service 
			{"IL" , 101 }, // Israel term of service 
			{"IT" , 108 }, // Italian term of service 
			{"JM" , 110 }, // Jamaica term of service 
			{"JP" , 112 }, // Japan term of service 
			{"JE" , 109 }, // Jersey term of service 
			{"JO" , 111 }, // Jordan term of service 
			{"KZ" , 123 }, // Kazakhstan term of service 
			{"KE" , 113 }, // Kenya term of service 
			{"KI" , 116 }, // Kiribati term of service 
			{"KP" , 119 }, // The terms of Korea, People's Democratic Republic 
			{"KR" , 120 }, // The terms of Korea, Republic of 
			{"KW" , 121 }, // Kuwait term of service 
			{"KG" , 114 }, // Kyrgyzstan term of service 
			{"LA" , 124 }, // Lao, People's Democratic Republic the term service 
			{"LV" , 133 }, // Latvia term of service 
			{"LB" , 125 }, // Lebanon term of service 
			{"LS" , 130 }, // Lesotho term of service 
			{"LR" , 129 }, // Liberia term of service 
			{"LY" , 134 }, // Libyan Arab Jamahiriya the term service 
			{"LI" , 127 }, // Liechtenstein term of service 
			{"LT" , 131 }, // Lithuania term of service 
			{"LU" , 132 }, // Luxembourg term of service 
			{"MO" , 146 }, // Macau term of service 
			{"MK" , 142 }, // Macedonia the term service 
			{"MG" , 140 }, // Madagascar term of service 
			{"MW" , 154 }, // Malawi term of service 
			{"MY" , 156 }, // Malaysia term of service 
			{"MV" , 153 }, // Maldives term of service 
			{"ML" , 143 }, // Mali term of service 
			{"MT" , 151 }, // Malta term of service 
			{"MH" , 141 }, // Marshall Islands term of service 
			{"MQ" , 148 }, // Martinique term of service 
			{"MR" , 149 }, // Mauritania term of service 
			{"MU" , 152 }, // Mauritius term of service 
			{"YT" , 242 }, // Mayotte term of service 
			{"MX" , 155 }, // Mexico term of service 
			{"FM" , 71 }, // Micronesia the term service 
			{"MD" , 137 }, // Moldova term of service 
			{"MC" , 136 }, // Monaco term of service 
			{"MN" , 145 }, // Mongolia term of service 
			{"ME" , 138 }, // Montenegro term of service 
			{"MS" , 150 }, // Montserrat term of service 
			{"MA" , 135 }, // Morocco term of service 
			{"MZ" , 157 }, // Mozambique term of service 
			{"MM" , 144 }, // Myanmar term of service 
			{"NA" , 158 }, // Namibia term of service 
			{"NR" , 167 }, // The terms of Nauru 
			{"NP" , 166 }, // Nepal term of service 
			{"NL" , 164 }, // The Netherlands term of service 
			{"AN" , 7 }, // Netherlands Antilles term of service 
			{"NC" , 159 }, // New Caledonia term of service 
			{"NZ" , 169 }, // New Zealand terms of Service 
			{"NI" , 163 }, // Nicaragua term of service 
			{"NE" , 160 }, // Niger term of service 
			{"NG" , 162 }, // Nigeria term of service 
			{"NU" , 168 }, // Niue term of service 
			{"NF" , 161 }, // Norfolk Island term of service 
			{"MP" , 147 }, // Northern Mariana Islands term of service 
			{"NO" , 165 }, // Norway term of service 
			{"OM" , 170 }, // Oman term of service 
			{"PK" , 176 }, // Pakistan term of service 
			{"PW" , 183 }, // Palau term of service 
			{"PS" , 181 }, // Palestinian Territory the term service 
			{"PA" , 171 }, // Panama term of service 
			{"PG" , 174 }, // Papua New Guinea term of service 
			{"PY" , 184 }, // Paraguay term of service 
			{"PE" , 172 }, // Peru term of service 
			{"PH" , 175 }, // Philippines term of service 
			{"PN" , 179 }, // Pitcairn terms of service 
			{"PL" , 177 }, // Poland term of service 
			{"PT" , 182 }, // Portugal term of service 
			{"PR" , 180 }, // Puerto Rico term of service 
			{"QA" , 185 }, // Qatar term of service 
			{"RE" , 186 }, // Reunion term of service 
			{"RO" , 187 }, // Romania term of service 
			{"RU" , 189 }, // Russian Federation terms of service 
			{"RW" , 190 }, // Rwanda term of service 
			{"BL" , 26 }, // St. Barthelemy the term service 
			{"SH" , 197 }, // St. Helena term of service 
			{"KN" , 118 }, // Saint Kitts and Nevis term of service 
			{"LC" , 126 }, // St Lucia the term service 
			{"MF" , 139 }, // Saint Martin (terms of French) 
			{"PM" , 178 }, // Saint Pierre and Miquelon term of service 
			{"VC" , 233 }, // St. Vincent and the Grenadines term of service 
			{"WS" , 240 }, // Samoa term of service 
			{"SM" , 202 }, // San Marino term of service 
			{"ST" , 206 }, // Sao Tome and Principe term of service 
			{"SA" , 191 }, // Saudi Arabia term of service 
			{"SN" , 203 }, // Senegal term of service 
			{"RS" , 188 }, // Serbia term of service 
			{"SC" , 193 }, // Seychelles term of service 
			{"SL" , 201 }, // Sierra Leone term of service 
			{"SG" , 196 }, // Singapore term of service 
			{"SK" , 200 }, // Slovakia term of service 
			{"SI" , 198 }, // Slovenia term of service 
			{"SB" , 192 }, // Solomon Islands term of service 
			{"SO" , 204 }, // Somalia term of service 
			{"ZA" , 243 }, // South Africa term of service 
			{"GS" , 88 }, // The terms of South Georgia and the South Sandwich Islands 
			{"ES" , 66 }, // Spain term of service 
			{"LK" , 128 }, // Sri Lanka term of service 
			{"SD" , 194 }, // Sudan term of service 
			{"SR" , 205 }, // Suriname term of service 
			{"SJ" , 199 }, // Svalbard (Svalbard) and Jan Mayen Islands term of service 
			{"SZ" , 209 }, // Swaziland term of service 
			{"SE" , 195 }, // Swedish term of service 
			{"CH" , 42 }, // Switzerland term of service 
			{"SY" , 208 }, // The terms of the Syrian Arab Republic 
			{"TW" , 224 }, // Taiwan terms of Service 
			{"TJ" , 215 }, // Tajikistan term of service 
			{"TZ" , 225 }, // Tanzania term of service 
			{"TH" , 214 }, // Thailand term of service 
			{"TL" , 217 }, // Timor-Leste term of service 
			{"TG" , 213 }, // Togo term of service 
			{"TK" , 216 }, // Tokelau term of service 
			{"TO" , 220 }, // Tonga term of service 
			{"TT" , 222 }, // Trinidad and Tobago term of service 
			{"TN" , 219 }, // Tunisia term of service 
			{"TR" , 221 }, // Türkiye term of service 
			{"TM" , 218 }, // Turkmenistan term of service 
			{"TC" , 210 }, // Turks and Caicos Islands term of service 
			{"TV" , 223 }, // Tuvalu term of service 
			{"UG" , 227 }, // Uganda term of service 
			{"UA" , 226 }, // Ukraine term of service 
			{"AE" , 1 }, // The United Arab Emirates term of service 
			{"GB" , 75 }, // United Kingdom terms of service 
			{"US" , 229 }, // United States Terms of Service 
			{"UM" , 228 }, // United States Minor Outlying Islands term of service 
			{"UY" , 230 }, // Uruguay term of service 
			{"UZ" , 231 }, // Uzbekistan term of service 
			{"VU" , 238 }, // Vanuatu term of service 
			{"VE" , 234 }, // The terms of the Bolivarian Republic of Venezuela 
			{"VN" , 237 }, // Vietnam term of service 
			{"VG" , 235 }, // The terms of the British Virgin Islands 
			{"VI" , 236 }, // The terms of the U.S. Virgin Islands 
			{"WF" , 239 }, // Wallis and Futuna Islands term of service 
			{"EH" , 64 }, // Western Sahara term of service 
			{"YE" , 241 }, // Yemen term of service 
			{"ZM" , 244 }, // Zambia term of service 
			{"ZW" , 245 } // Zimbabwe term of service 												
		};
	   	
		public static RenvoDexAndroid plugin;
		
		static DRATADEXHub(){			
			plugin = new RenvoDexAndroid(MAIN_ACTIVITY_NAME); 			
			
			#if UNITY_ANDROID
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{			
				if (ComponentSwitch.dratadexHub)
					plugin.Initialize(GAME_INDEX, GAME_DATA_ID, USE_TEST_SERVER);
				else
					plugin = null;
			}			
			#endif
			
		}
		
		public static int ConvertCountryCodeToIndex(string countryCode){
			if(!countries.ContainsKey(countryCode))
				return -1;
			
			return countries[countryCode];
		}		
	}
}
