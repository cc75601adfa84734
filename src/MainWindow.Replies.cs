/*
 * Defines the plain data shapes that Newtonsoft.Json fills from JSON replies: plans and payment
 * entries, order lists, login results, two configuration records, subscription and account info,
 * and the message/data replies to order calls. Every scalar field is a string, so numeric JSON
 * values arrive as text that callers must parse, and members absent from a reply stay null.
 * Several reply types wrap their payload in a data member, either a list or a single object, so
 * callers read reply.data before any field. A small Win32 helper at the end lets a borderless
 * window be dragged by sending the system move command.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using ReactiveUI;
using talreDex.ViewModels;

namespace talreDex.Views;

public partial class MainWindow : ReactiveWindow<MainWindowViewModel>
{
    public partial class Data_fetch_payment_list
    {
        public string two_year_price { get; set; }
        public string three_year_price { get; set; }
        public string onetime_price { get; set; }
        public string reset_price { get; set; }
        public string reset_traffic_method { get; set; }
        public string capacity_limit { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
        /// <summary>
        /// Holds a value of this same type; Newtonsoft fills it only when the JSON carries a member
        /// with this name, so it stays null otherwise.
        /// </summary>
        public Data_fetch_payment_list data_fetch_payment_list { get; set; }
    }

    /// <summary>
    /// Wraps a reply whose data member is an array; an empty array gives an empty list, while a
    /// missing data member leaves the list null.
    /// </summary>
    public class Data_fetch_payment_data
    {
        public List<Data_fetch_payment_list> data { get; set; }
    }
    /// <summary>
    /// One payment method entry; id is kept as text, so comparing ids compares strings, e.g. "1"
    /// and "01" differ.
    /// </summary>
    public class Data_fetch_payment_method_list
    {
        public string id { get; set; }
        public string name { get; set; }
        public string icon { get; set; }
        public string payment { get; set; }
        public Data_fetch_payment_method_list data_fetch_payment_list { get; set; }
    }

    public class Data_fetch_payment_method_data
    {
        public List<Data_fetch_payment_method_list> data { get; set; }
    }
    
    /// <summary>
    /// Mirrors one plan with every price period as a separate string field; a price absent from the
    /// JSON or sent as null stays null, so callers must check before parsing, and a numeric price
    /// such as 1500 arrives as the text "1500".
    /// </summary>
    public class Plan
    {
        public string id { get; set; }
        public string group_id { get; set; }
        public string transfer_enable { get; set; }
        public string speed_limit { get; set; }
        public string name { get; set; }
        public string show { get; set; }
        public string sort { get; set; }
        public string renew { get; set; }
        public string content { get; set; }
        public string month_price { get; set; }
        public string quarter_price { get; set; }
        public string half_year_price { get; set; }
        public string year_price { get; set; }
        public string two_year_price { get; set; }
        public string three_year_price { get; set; }
        public string onetime_price { get; set; }
        public string reset_price { get; set; }
        public string reset_traffic_method { get; set; }
        public string capacity_limit { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
    }

    /// <summary>
    /// One order row; trade_no and status are text, so any status check compares strings rather
    /// than numbers.
    /// </summary>
    public class Orderlist_DataItem
    {
        public string trade_no { get; set; }
        public string status {  get; set; }
    }

    public class Root_Orderlist_DataItem
    {
        public List<Orderlist_DataItem> data { get; set; }
    }

    /// <summary>
    /// Login reply: data holds auth_data and token when present; errors is a string, so a JSON
    /// object or array under that key makes deserialization throw instead of filling it.
    /// </summary>
    public class Data_login_config
    {
        public string message { get; set; }
        public string errors { get; set; }
        public Ret_login_data data { get; set; }
    }

    public class Ret_login_data
    {
        public string auth_data { get; set; }
        public string token { get; set; }
        public Ret_login_data ret_login_data { get; set; }
    }

    /// <summary>
    /// Property names here are the JSON keys themselves, matched without regard to case, so
    /// renaming a property breaks the match unless a JsonProperty attribute keeps the key.
    /// </summary>
    public class Data_main_manage_config
    {
        public string base64 { get; set; }
        public string mbkl1 { get; set; }
        public string mbkl2 { get; set; }
        public string mbkl3 { get; set; }
        public string mbkl4 { get; set; }
        public string mbkl5 { get; set; }
        public string cdul { get; set; }
        public string cdpul { get; set; }
        public string data_seccess { get; set; }
        public Data_main_manage_config data_main_manage_config { get; set; }
    }

    /// <summary>
    /// Laid out as four groups, Gp1 to Gp4, each with a name and four plan slots of name, describe,
    /// title and peri; a slot is reached by property name, e.g. group 2 slot 3 title is
    /// Gp2_shop_plan_title3, so adding a fifth slot means new properties in every group.
    /// </summary>
    public class Data_client_manage_config
    {
        public string free_days_visitor { get; set; }
        public string free_days_Registered { get; set; }
        public string freeline_switch { get; set; }
        public string customer_service { get; set; }
        public string gc_number { get; set; }
        public string commercial_number { get; set; }
        public string backstage_addr1 { get; set; }
        public string backstage_addr2 { get; set; }
        public string backstage_addr3 { get; set; }
        public string mainpage_word { get; set; }
        public string board_addr { get; set; }
        public string data_seccess { get; set; }
        public string Gp1_name { get; set; }
        public string Gp1_shop_plan_name1 { get; set; }
        public string Gp1_shop_plan_name2 { get; set; }
        public string Gp1_shop_plan_name3 { get; set; }
        public string Gp1_shop_plan_name4 { get; set; }
        public string Gp1_shop_plan_describe1 { get; set; }
        public string Gp1_shop_plan_describe2 { get; set; }
        public string Gp1_shop_plan_describe3 { get; set; }
        public string Gp1_shop_plan_describe4 { get; set; }
        public string Gp1_shop_plan_title1 { get; set; }
        public string Gp1_shop_plan_title2 { get; set; }
        public string Gp1_shop_plan_title3 { get; set; }
        public string Gp1_shop_plan_title4 { get; set; }
        public string Gp1_shoplan_peri1 { get; set; }
        public string Gp1_shoplan_peri2 { get; set; }
        public string Gp1_shoplan_peri3 { get; set; }
        public string Gp1_shoplan_peri4 { get; set; }
        public string Gp2_name { get; set; }
        public string Gp2_shop_plan_name1 { get; set; }
        public string Gp2_shop_plan_name2 { get; set; }
        public string Gp2_shop_plan_name3 { get; set; }
        public string Gp2_shop_plan_name4 { get; set; }
        public string Gp2_shop_plan_describe1 { get; set; }
        public string Gp2_shop_plan_describe2 { get; set; }
        public string Gp2_shop_plan_describe3 { get; set; }
        public string Gp2_shop_plan_describe4 { get; set; }
        public string Gp2_shop_plan_title1 { get; set; }
        public string Gp2_shop_plan_title2 { get; set; }
        public string Gp2_shop_plan_title3 { get; set; }
        public string Gp2_shop_plan_title4 { get; set; }
        public string Gp2_shoplan_peri1 { get; set; }
        public string Gp2_shoplan_peri2 { get; set; }
        public string Gp2_shoplan_peri3 { get; set; }
        public string Gp2_shoplan_peri4 { get; set; }
        public string Gp3_name { get; set; }
        public string Gp3_shop_plan_name1 { get; set; }
        public string Gp3_shop_plan_name2 { get; set; }
        public string Gp3_shop_plan_name3 { get; set; }
        public string Gp3_shop_plan_name4 { get; set; }
        public string Gp3_shop_plan_describe1 { get; set; }
        public string Gp3_shop_plan_describe2 { get; set; }
        public string Gp3_shop_plan_describe3 { get; set; }
        public string Gp3_shop_plan_describe4 { get; set; }
        public string Gp3_shop_plan_title1 { get; set; }
        public string Gp3_shop_plan_title2 { get; set; }
        public string Gp3_shop_plan_title3 { get; set; }
        public string Gp3_shop_plan_title4 { get; set; }
        public string Gp3_shoplan_peri1 { get; set; }
        public string Gp3_shoplan_peri2 { get; set; }
        public string Gp3_shoplan_peri3 { get; set; }
        public string Gp3_shoplan_peri4 { get; set; }
        public string Gp4_name { get; set; }
        public string Gp4_shop_plan_name1 { get; set; }
        public string Gp4_shop_plan_name2 { get; set; }
        public string Gp4_shop_plan_name3 { get; set; }
        public string Gp4_shop_plan_name4 { get; set; }
        public string Gp4_shop_plan_describe1 { get; set; }
        public string Gp4_shop_plan_describe2 { get; set; }
        public string Gp4_shop_plan_describe3 { get; set; }
        public string Gp4_shop_plan_describe4 { get; set; }
        public string Gp4_shop_plan_title1 { get; set; }
        public string Gp4_shop_plan_title2 { get; set; }
        public string Gp4_shop_plan_title3 { get; set; }
        public string Gp4_shop_plan_title4 { get; set; }
        public string Gp4_shoplan_peri1 { get; set; }
        public string Gp4_shoplan_peri2 { get; set; }
        public string Gp4_shoplan_peri3 { get; set; }
        public string Gp4_shoplan_peri4 { get; set; }
        /// <summary>
        /// Two client entries follow, each a picture field and an address field paired by the pc1
        /// or pc2 prefix.
        /// </summary>
        public string pc1_client_pic {  get; set; }
        public string pc1_client_address { get; set; }
        public string pc2_client_pic { get; set; }
        public string pc2_client_address { get; set; }
        public Data_client_manage_config data_client_manage_config { get; set; }
    }

    public class Data_get_subscribe_content
    {
        public string subscribe_url { get; set; }
        public string transfer_enable { get; set; }
        /// <summary>
        /// The short JSON keys u and d are mapped onto readable names; without these attributes
        /// Newtonsoft would look for keys named Upload and Download and leave both null.
        /// </summary>
        [JsonProperty("u")]
        public string Upload { get; set; }
        [JsonProperty("d")]
        public string Download { get; set; }
        public string reset_day { get; set; }
        public Data_get_subscribe_content data_get_subcribe_content { get; set; }

    }

    /// <summary>
    /// Subscription reply carrying one object under data, unlike the list-wrapping replies above.
    /// </summary>
    public class Data_get_subscribe
    {
        public Data_get_subscribe_content data { get; set; }
    }

    public class Data_get_getinfo_content
    {
        /// <summary>
        /// Kept as text and not parsed here, so a number in the JSON arrives as its digits and a
        /// null stays null.
        /// </summary>
        public string expired_at { get; set; }
        public Data_get_getinfo_content data_get_getinfo_content { get; set; }

    }

    public class Data_get_getinfo
    {
        public Data_get_getinfo_content data { get; set; }
    }

    /// <summary>
    /// Checkout reply; data is a string, so it takes a text or number value, but a JSON object in
    /// its place makes deserialization throw.
    /// </summary>
    public class Data_checkout_order
    {
        public string message { get; set; }
        public string data { get; set; }
    }

    /// <summary>
    /// Same message and data shape as Data_checkout_order, with the same rule for data.
    /// </summary>
    public class Data_create_order
    {
        public string message { get; set; }
        public string data { get; set; }
    }

    //取消订单
    public class Data_cancel_order
    {
        /// <summary>
        /// Same shape again; data must be a scalar JSON value for deserialization to succeed.
        /// </summary>
        public string message { get; set; }
        public string data { get; set; }
    }
    /// <summary>
    /// Windows-only helper: user32.dll exists only there, and P/Invoke resolves it at the first
    /// call, so on other systems moveForm throws DllNotFoundException when called rather than when
    /// the type loads.
    /// </summary>
    class FormMover
    {

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwdn, int wMsg, int mParam, int IParam);

        /// <summary>
        /// Takes the window's native handle; the two calls must run in this order, releasing
        /// capture first and then sending the command.
        /// </summary>
        public void moveForm(IntPtr DBm)
        {
            // Releases the mouse capture the window holds after a button press, so the system can
            // start its own move loop and track the pointer itself.
            ReleaseCapture();
            // Sends WM_SYSCOMMAND (0x112) with SC_MOVE plus the caption hit-test code (0xF010 + 2
            // = 0xF012), which makes the system drag the window as if its title bar had been
            // grabbed; the drag follows the held mouse button.
            SendMessage(DBm, 0x112, 0xf012, 0);
        }
    }
}
