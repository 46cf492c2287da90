/// <summary>
/// Holds every display string as a compile-time constant, grouped by a thai_, eng_ or mya_ prefix
/// with matching suffixes. The Localization scripts choose one group by ClientManagement.language
/// and use eng_ for any other language. Several strings contain runs of spaces or blank lines that
/// set where words fall in their labels, so editing that padding changes the layout. The shopitem
/// body1 and body2 pairs end and start with a space, so they read as text on either side of an
/// inserted value. The mya_ group defines no error_ entries.
/// </summary>
public class Text_Const {
	
	//THAI
	public const string thai_error_connection_header = "การเชื่อมต่อล้มเหลว";
	public const string thai_error_connection_body = "ไม่สามารถเชื่อมต่อกับเซิฟเวอร์";
	public const string thai_error_shopitem_header = "จำนวนเงินไม่พอ";
	public const string thai_error_shopitem_body1 = "ขาดอีก ";
	public const string thai_error_shopitem_body2 = " coin";
	public const string thai_error_shopgold_header = "เกิดข้อผิดพลาด";
	public const string thai_error_shopgold_body = "ไม่สามารถซื้อเพชรได้";
	public const string thai_login_facebook_header = "สิทธิพิเศษในการ Login ด้วย Facebook";
	public const string thai_login_facebook_body = "\n- ได้ใช้ชื่อจริงจาก Facebook\n- สามารถกดรับ Stamina เพื่อเล่นต่อได้\n- รับสิทธิ์ในการรับของรางวัลพิเศษ";
	public const string thai_buygachaprincess_text = "ยืนยันที่จะสุ่มเจ้าหญิง";
	public const string thai_buyslotprincess_text = "ขยายช่องเก็บเจ้าหญิง\n\n\n                       Coins";
	public const string thai_continue_confirm = "ใช้       Diamond เพื่อเล่นต่อ";
	public const string thai_continue_warning = "หากกด CANCEL จะไม่ได้สตามิน่าคืนและคะแนนจะไม่ถูกบันทึก";
	public const string thai_continue_current = "คุณมี        Diamond";
	public const string thai_gift_text = "ยินดีด้วย!\nกดรับของขวัญได้เลย";
	public const string thai_pause_text = "กลับไปยังหน้าแผนที่.";
	public const string thai_pause_warning = "จะไม่ได้สตามิน่าคืนและคะแนนจะไม่ถูกบันทึก";
	public const string thai_shop_ingame_header = "ร้าน ไอเทม";
	public const string thai_shop_ingame_body = "สามารถซื้อไอเทมก่อน\nเข้าเล่นได้ที่นี่";
	public const string thai_quit_confirm = "คุณต้องการออกจากเกม?";
	public const string thai_reward_prefix = "คุณได้รับ ";
	public const string thai_confirm_text = "ยืนยันการซื้อ?";
	
	//ENG
	public const string eng_error_connection_header = "Connection Error";
	public const string eng_error_connection_body = "Server Connection Failed.";
	public const string eng_error_shopitem_header = "Insufficient funds";
	public const string eng_error_shopitem_body1 = "Need ";
	public const string eng_error_shopitem_body2 = " more coins to buy this item.";
	public const string eng_error_shopgold_header = "Error";
	public const string eng_error_shopgold_body = "Can't buy diamonds.";
	public const string eng_login_facebook_header = "Privilege of Facebook login.";
	public const string eng_login_facebook_body = "\n- get your name from facebook.\n- share facebook to get a stamina.\n- chance to get special prize!";
	public const string eng_buygachaprincess_text = "Confirm to collect Princess?";
	public const string eng_buyslotprincess_text = "Expand Princess Slot with\n\n\n                       Coins";
	public const string eng_continue_confirm = "Use     Diamond to continue";
	public const string eng_continue_warning = "The score and consumed stamina will be lost if you quit the gameplay.";
	public const string eng_continue_current = "Have          Diamond";
	public const string eng_gift_text = "Congratulation!\nPlease accept the gift.";
	public const string eng_pause_text = "Return to main menu.";
	public const string eng_pause_warning = "The score and consumed stamina will be lost if you quit the gameplay.";
	public const string eng_shop_ingame_header = "Item Shop";
	public const string eng_shop_ingame_body = "You can buy item before playing here.";
	public const string eng_quit_confirm = "Confirm to Quit?";
	public const string eng_reward_prefix = "You got ";
	public const string eng_confirm_text = "Are you sure?";
	
	//MYANMAR
	public const string mya_login_facebook_header = "Facebook ႏွင္႔လဲအသံုးၿပဳႏွိင္ပါသည္။";
	public const string mya_login_facebook_body = "\n- Facebook မွနံမည္ကိုရယူပါ။ \n- Farcebook မွာShare ၿခင္းၿဖင္႔ ခံႏွိင္ရည္ကို\n  ထပ္တိုးပါ။\n- အထူးဆဳကို ေၿပာင္းလဲရယူပါ။";
	public const string mya_buygachaprincess_text = "ဘုရင္မကို ေသခ်ာစြာ ေရြးခ်ယ္မလား?";
	public const string mya_buyslotprincess_text = "Expand Princess Slot with\n\n\n                       အေၾကြေစ့";
	public const string mya_continue_confirm = "Diamond ကိုဆက္လက္အသံုးၿပဳသည္။";
	public const string mya_continue_warning = "ဂိမ္းကစားၿခင္းမွ ထြက္ရင္ ရမွတ္ႏွင့္ သံုးစဲြတဲ႔ခံႏွိင္ရည္အား ဆံုရွဳံးပါလိမ့္မယ္။";
	public const string mya_continue_current = "Have          Diamond";
	public const string mya_gift_text = "လက္ေဆာင္အားလံုးရတဲ႔အတြက္\nဂုဏ္ယူပါတယ္။";
	public const string mya_pause_text = "မွူလစာမ်က္ႏွာသို႔ ၿပန္သြားပါ။";
	public const string mya_pause_warning = "ဂိမ္းကစားၿခင္းမွ ထြက္ရင္ ရမွတ္ႏွင့္ သံုးစဲြတဲ႔ခံႏွိင္ရည္အား ဆံုရွဳံးပါလိမ့္မယ္။";
	public const string mya_shop_ingame_header = "ပစၥည္းေစ်းဆိုင္";
	public const string mya_shop_ingame_body = "ကစားမွုမစတင္ခင္ ဒီေနရာမွာ ပစၥည္း၀ယ္လို႔ရပါတယ္။";
	public const string mya_quit_confirm = "ထြက္ရန္ေသခ်ာလား?";
	public const string mya_reward_prefix = "ရရွိပါၿပီ။ ";
	public const string mya_confirm_text = "Are you sure?";
}
