/*
 * Fetches plan, payment-method, order, account and subscription data from a panel server's /api/v1
 * endpoints, and shows the plans through four group buttons that each fill four price rows.
 * get_payment_list sorts the fetched plans into up to four monthly groups (MainPaymentGroup1..4,
 * counted by MonthlyPlanCount) and up to four one-time plans (OneTimePlan1..4, counted by ocnt).
 * group_init and the buttonGroupN_load methods then read those fields to label the buttons and
 * fill the rows. Plan ids, prices, choices and order numbers pass between steps as key/value
 * entries in XMLFile1.xml, through local_datasave and local_dataget, both guarded by lockObject.
 * Each API call goes through JsonSend, and an order takes two calls: creat_order stores
 * created_new_trad_no, and checkout_order reads it back with the chosen payment method.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows;
using System.Windows.Controls;

using talreDex.Services;
using static talreDex.Services.Utils;
using ReactiveUI;

using talreDex.ViewModels;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Newtonsoft.Json;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json.Linq;

namespace talreDex.Views
{
    public partial class MainWindow : ReactiveWindow<MainWindowViewModel>
    {
        //---------------paylist-------------------//

        public void paylist1_show()
        {
            // The loop body runs exactly once because it ends in break. The four elements set here
            // are the picture, title, description and price of row 1, and the other show and
            // Collapsed methods do the same for rows 2 to 4.
            for (; ; )
            {
                pic_title1.Visibility = Visibility.Visible;
                text_shop_plan_title1.Visibility = Visibility.Visible;
                text_shop_plan_describe1.Visibility = Visibility.Visible;
                text_shop_plan_price1.Visibility = Visibility.Visible;
                break;
            }
        }
        /// <summary>
        /// Row 2 is used for the quarterly price by paymentshow_deal_forM and for the second
        /// one-time plan by paymentshow_deal_forO.
        /// </summary>
        public void paylist2_show()
        {
            for (; ; )
            {
                pic_title2.Visibility = Visibility.Visible;
                text_shop_plan_title2.Visibility = Visibility.Visible;
                text_shop_plan_describe2.Visibility = Visibility.Visible;
                text_shop_plan_price2.Visibility = Visibility.Visible;
                break;
            }
        }
        /// <summary>
        /// Row 3 holds the half-year price, or the third one-time plan.
        /// </summary>
        public void paylist3_show()
        {
            for (; ; )
            {
                pic_title3.Visibility = Visibility.Visible;
                text_shop_plan_title3.Visibility = Visibility.Visible;
                text_shop_plan_describe3.Visibility = Visibility.Visible;
                text_shop_plan_price3.Visibility = Visibility.Visible;
                break;
            }
        }
        /// <summary>
        /// Row 4 holds the yearly price, or the fourth one-time plan.
        /// </summary>
        public void paylist4_show()
        {
            for (; ; )
            {
                pic_title4.Visibility = Visibility.Visible;
                text_shop_plan_title4.Visibility = Visibility.Visible;
                text_shop_plan_describe4.Visibility = Visibility.Visible;
                text_shop_plan_price4.Visibility = Visibility.Visible;
                break;
            }
        }
        /// <summary>
        /// Collapsed, unlike Hidden, also gives up the row's layout space, so the rows still shown
        /// close up with no gap. The paymentshow methods call all four Collapsed methods first, so
        /// a row stays visible only when the current group has a price for it.
        /// </summary>
        public void paylist1_Collapsed()
        {
            for (; ; )
            {
                pic_title1.Visibility = Visibility.Collapsed;
                text_shop_plan_title1.Visibility = Visibility.Collapsed;
                text_shop_plan_describe1.Visibility = Visibility.Collapsed;
                text_shop_plan_price1.Visibility = Visibility.Collapsed;
                break;
            }
        }
        public void paylist2_Collapsed()
        {
            for (; ; )
            {
                pic_title2.Visibility = Visibility.Collapsed;
                text_shop_plan_title2.Visibility = Visibility.Collapsed;
                text_shop_plan_describe2.Visibility = Visibility.Collapsed;
                text_shop_plan_price2.Visibility = Visibility.Collapsed;
                break;
            }
        }
        public void paylist3_Collapsed()
        {
            for (; ; )
            {
                pic_title3.Visibility = Visibility.Collapsed;
                text_shop_plan_title3.Visibility = Visibility.Collapsed;
                text_shop_plan_describe3.Visibility = Visibility.Collapsed;
                text_shop_plan_price3.Visibility = Visibility.Collapsed;
                break;
            }
        }
        public void paylist4_Collapsed()
        {
            for (; ; )
            {
                pic_title4.Visibility = Visibility.Collapsed;
                text_shop_plan_title4.Visibility = Visibility.Collapsed;
                text_shop_plan_describe4.Visibility = Visibility.Collapsed;
                text_shop_plan_price4.Visibility = Visibility.Collapsed;
                break;
            }
        }
        /// <summary>
        /// Fills the four rows from one monthly plan group GP, with i being the group number "1" to
        /// "4" that starts every saved key. When GP.name is empty nothing changes at all, not even
        /// the collapsing, so the rows of the previously viewed group stay on screen.
        /// </summary>
        public void paymentshow_deal_forM(Data_fetch_payment_list GP, string i)
        {
            if (!isEmpty(GP.name))
            {

                // Because every row is collapsed first, a period with no price stays hidden, and
                // each branch below shows only its own row again.
                paylist1_Collapsed();
                paylist2_Collapsed();
                paylist3_Collapsed();
                paylist4_Collapsed();
                if (!isEmpty(GP.month_price))
                {
                    // The row is shown before the parsing in the try. If parsing throws, the row
                    // stays visible with only the texts set so far, the three keys are not saved,
                    // and the failure is only written to SaveLog.
                    paylist1_show();
                    try
                    {
                        text_shop_plan_title1.Text = "月付";
                        decimal at = 0;
                        // Prices are whole numbers in hundredths of the displayed 元 unit, so "2999"
                        // shows as 29.99元.
                        at = decimal.Parse(GP.month_price) / 100;
                        text_shop_plan_price1.Text = at.ToString() + "元";

                        float ff;

                        // The per-day figure divides the same hundredths value by 100 times 31
                        // days: month_price "2999" gives 2999 / 3100 = 0.967..., shown as
                        // "0.97元/天". float is used here, while the total above uses decimal.
                        ff = float.Parse(GP.month_price);
                        ff = ff / (100 * 31);
                        text_shop_plan_describe1.Text = Math.Round(ff, 2) + "元/天";
                        // Keys are built from Gp, the group number and the slot: group "1" writes
                        // Gp1_shoplan1_id, Gp1_shoplan_peri1 and Gp1_shoplan_price1. The period
                        // saved is the JSON field name of the price, and the price is kept as the
                        // raw hundredths string.
                        local_datasave("Gp" + i + "_shoplan1_id", GP.id);
                        local_datasave("Gp" + i + "_shoplan_peri1", "month_price");
                        local_datasave("Gp" + i + "_shoplan_price1", GP.month_price);

                    }
                    catch
                    {
                        SaveLog("buttonGroup1_load month_price err");
                    }

                }

                if (!isEmpty(GP.quarter_price))
                {
                    paylist2_show();
                    try
                    {
                        text_shop_plan_title2.Text = "季付";
                        decimal a = 0;
                        a = decimal.Parse(GP.quarter_price) / 100;
                        text_shop_plan_price2.Text = a.ToString() + "元";

                        float ff;

                        ff = float.Parse(GP.quarter_price);
                        // A quarter counts as 91.5 days here, so quarter_price "8000" gives 8000 /
                        // 9150 = 0.874..., shown as 0.87元/天.
                        ff = ff / (100 * 91.5f);
                        text_shop_plan_describe2.Text = Math.Round(ff, 2) + "元/天";
                        local_datasave("Gp" + i + "_shoplan2_id", GP.id);
                        local_datasave("Gp" + i + "_shoplan_peri2", "quarter_price");
                        local_datasave("Gp" + i + "_shoplan_price2", GP.quarter_price);
                    }
                    catch
                    {
                        SaveLog("buttonGroup1_load quarter_price err");
                    }
                }

                if (!isEmpty(GP.half_year_price))
                {
                    paylist3_show();
                    try
                    {
                        text_shop_plan_title3.Text = "半年付";
                        decimal a = 0;
                        a = decimal.Parse(GP.half_year_price) / 100;
                        text_shop_plan_price3.Text = a.ToString() + "元";

                        float ff;

                        ff = float.Parse(GP.half_year_price);
                        // Half a year counts as 182 days: "15000" gives 15000 / 18200 = 0.824...,
                        // shown as 0.82.
                        ff = ff / (100 * 182);
                        text_shop_plan_describe3.Text = Math.Round(ff, 2) + "元/天";
                        local_datasave("Gp" + i + "_shoplan3_id", GP.id);
                        local_datasave("Gp" + i + "_shoplan_peri3", "half_year_price");
                        local_datasave("Gp" + i + "_shoplan_price3", GP.half_year_price);
                    }
                    catch
                    {
                        SaveLog("buttonGroup1_load half_year_price err");
                    }

                }

                if (!isEmpty(GP.year_price))
                {
                    paylist4_show();
                    try
                    {
                        text_shop_plan_title4.Text = "年付";
                        decimal a = 0;
                        a = decimal.Parse(GP.year_price) / 100;
                        text_shop_plan_price4.Text = a.ToString() + "元";

                        float ff;

                        ff = float.Parse(GP.year_price);
                        // A year counts as 365 days: "36500" gives exactly 1, and Math.Round then
                        // prints it as "1元/天" with no decimals.
                        ff = ff / (100 * 365);
                        text_shop_plan_describe4.Text = Math.Round(ff, 2) + "元/天";
                        local_datasave("Gp" + i + "_shoplan4_id", GP.id);
                        local_datasave("Gp" + i + "_shoplan_peri4", "year_price");
                        local_datasave("Gp" + i + "_shoplan_price4", GP.year_price);
                    }
                    catch
                    {
                        SaveLog("buttonGroup1_load  year_price err");
                    }

                }
            }

        }
        /// <summary>
        /// Fills the rows from the fields OneTimePlan1 to OneTimePlan4, not from a parameter. Plan
        /// N always goes to row N, so an empty onetime_price leaves that row collapsed while later
        /// rows can still show.
        /// </summary>
        public void paymentshow_deal_forO(string i)
        {
            paylist1_Collapsed();
            paylist2_Collapsed();
            paylist3_Collapsed();
            paylist4_Collapsed();
            if (!isEmpty(OneTimePlan1.onetime_price))
            {
                paylist1_show();
                try
                {
                    text_shop_plan_title1.Text = OneTimePlan1.name;
                    // The plan's own name becomes the row title and the description is cleared,
                    // because one-time plans get no per-day figure here. Unlike the monthly path,
                    // content is saved per slot, and a parse failure is swallowed without a log
                    // entry.
                    decimal at = 0;
                    at = decimal.Parse(OneTimePlan1.onetime_price) / 100;
                    text_shop_plan_price1.Text = at.ToString() + "元";
                    text_shop_plan_describe1.Text = "";
                    local_datasave("Gp" + i + "_shoplan_content1", OneTimePlan1.content);
                    local_datasave("Gp" + i + "_shoplan1_id", OneTimePlan1.id);
                    local_datasave("Gp" + i + "_shoplan_peri1", "onetime_price");
                    local_datasave("Gp" + i + "_shoplan_price1", OneTimePlan1.onetime_price);
                }
                catch
                {

                }
            }

            if (!isEmpty(OneTimePlan2.onetime_price))
            {
                paylist2_show();
                try
                {
                    text_shop_plan_title2.Text = OneTimePlan2.name;
                    decimal at = 0;
                    at = decimal.Parse(OneTimePlan2.onetime_price) / 100;
                    text_shop_plan_price2.Text = at.ToString() + "元";
                    text_shop_plan_describe2.Text = "";
                    local_datasave("Gp" + i + "_shoplan_content2", OneTimePlan2.content);
                    local_datasave("Gp" + i + "_shoplan2_id", OneTimePlan2.id);
                    local_datasave("Gp" + i + "_shoplan_peri2", "onetime_price");
                    local_datasave("Gp" + i + "_shoplan_price2", OneTimePlan2.onetime_price);
                }
                catch
                {

                }
            }

            if (!isEmpty(OneTimePlan3.onetime_price))
            {
                paylist3_show();
                try
                {
                    text_shop_plan_title3.Text = OneTimePlan3.name;
                    decimal at = 0;
                    at = decimal.Parse(OneTimePlan3.onetime_price) / 100;
                    text_shop_plan_price3.Text = at.ToString() + "元";
                    text_shop_plan_describe3.Text = "";
                    local_datasave("Gp" + i + "_shoplan_content3", OneTimePlan3.content);
                    local_datasave("Gp" + i + "_shoplan3_id", OneTimePlan3.id);
                    local_datasave("Gp" + i + "_shoplan_peri3", "onetime_price");
                    local_datasave("Gp" + i + "_shoplan_price3", OneTimePlan3.onetime_price);
                }
                catch
                {

                }
            }

            if (!isEmpty(OneTimePlan4.onetime_price))
            {
                paylist4_show();
                try
                {
                    text_shop_plan_title4.Text = OneTimePlan4.name;
                    decimal at = 0;
                    at = decimal.Parse(OneTimePlan4.onetime_price) / 100;
                    text_shop_plan_price4.Text = at.ToString() + "元";
                    text_shop_plan_describe4.Text = "";
                    local_datasave("Gp" + i + "_shoplan_content4", OneTimePlan4.content);
                    local_datasave("Gp" + i + "_shoplan4_id", OneTimePlan4.id);
                    local_datasave("Gp" + i + "_shoplan_peri4", "onetime_price");
                    local_datasave("Gp" + i + "_shoplan_price4", OneTimePlan4.onetime_price);
                }
                catch
                {

                }
            }
        }

        // group load
        private void button_gp1_click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Records the clicked group (1 to 4) in group_flg, then loads that group's rows. The
            // other three handlers follow the same pattern with their own number.
            group_flg = 1;
            buttonGroup1_load();
        }
        private void button_gp2_click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            group_flg = 2;
            buttonGroup2_load();
        }
        private void button_gp3_click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            group_flg = 3;
            buttonGroup3_load();
        }
        private void button_gp4_click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            group_flg = 4;
            buttonGroup4_load();
        }
        /// <summary>
        /// Group button k shows monthly group k, except when exactly k-1 monthly groups exist; then
        /// it is the one-time slot. With MonthlyPlanCount 0, button 1 lists the one-time plans.
        /// This matches the labels group_init gives the buttons. Nothing happens unless login_state
        /// is "true".
        /// </summary>
        public void buttonGroup1_load()
        {
            if ("true" == local_dataget("login_state"))
            {
                if (MonthlyPlanCount == 0)
                {
                    // With no one-time plans either, the rows are left untouched, so whatever the
                    // previous group showed stays on screen.
                    if (ocnt != 0)
                    {
                        paymentshow_deal_forO("1");
                    }
                }
                else
                {
                    paymentshow_deal_forM(MainPaymentGroup1, "1");

                    // A monthly group has a single content text, so the same text is stored under
                    // all four slot keys, and a lookup by any slot finds it.
                    local_datasave("Gp1_shoplan_content1", MainPaymentGroup1.content);
                    local_datasave("Gp1_shoplan_content2", MainPaymentGroup1.content);
                    local_datasave("Gp1_shoplan_content3", MainPaymentGroup1.content);
                    local_datasave("Gp1_shoplan_content4", MainPaymentGroup1.content);
                }

                // Runs in both branches, whether the rows were refilled or left as they were.
                method1_load();
            }
        }
        /// <summary>
        /// Works like buttonGroup1_load, but switches to one-time plans at MonthlyPlanCount == 1:
        /// with one monthly group, button 2 shows the one-time plans.
        /// </summary>
        public void buttonGroup2_load()
        {
            if ("true" == local_dataget("login_state"))
            {
                if (MonthlyPlanCount == 1)
                {
                    if (ocnt != 0)
                    {
                        paymentshow_deal_forO("2");
                    }
                }
                else
                {
                    paymentshow_deal_forM(MainPaymentGroup2, "2");

                    local_datasave("Gp2_shoplan_content1", MainPaymentGroup2.content);
                    local_datasave("Gp2_shoplan_content2", MainPaymentGroup2.content);
                    local_datasave("Gp2_shoplan_content3", MainPaymentGroup2.content);
                    local_datasave("Gp2_shoplan_content4", MainPaymentGroup2.content);
                }

                method1_load();

            }
        }

        /// <summary>
        /// One-time plans take this button when there are exactly two monthly groups.
        /// </summary>
        public void buttonGroup3_load()
        {
            if ("true" == local_dataget("login_state"))
            {
                if (MonthlyPlanCount == 2)
                {
                    if (ocnt != 0)
                    {
                        paymentshow_deal_forO("3");
                    }
                }
                else
                {
                    paymentshow_deal_forM(MainPaymentGroup3, "3");

                    local_datasave("Gp3_shoplan_content1", MainPaymentGroup3.content);
                    local_datasave("Gp3_shoplan_content2", MainPaymentGroup3.content);
                    local_datasave("Gp3_shoplan_content3", MainPaymentGroup3.content);
                    local_datasave("Gp3_shoplan_content4", MainPaymentGroup3.content);
                }

                method1_load();
            }
        }

        /// <summary>
        /// The last button tests &gt;= 3 instead of == 3, so with three or more monthly groups it
        /// shows the one-time plans. MainPaymentGroup4 is only passed on when fewer than three
        /// monthly groups exist.
        /// </summary>
        public void buttonGroup4_load()
        {
            if ("true" == local_dataget("login_state"))
            {
                if (MonthlyPlanCount >= 3)
                {
                    if (ocnt != 0)
                    {
                        paymentshow_deal_forO("4");
                    }
                }
                else
                {
                    paymentshow_deal_forM(MainPaymentGroup4, "4");

                    local_datasave("Gp4_shoplan_content1", MainPaymentGroup4.content);
                    local_datasave("Gp4_shoplan_content2", MainPaymentGroup4.content);
                    local_datasave("Gp4_shoplan_content3", MainPaymentGroup4.content);
                    local_datasave("Gp4_shoplan_content4", MainPaymentGroup4.content);
                }

                method1_load();
            }
            
        }

        /// <summary>
        /// Fetches all plans from iurl plus /api/v1/user/plan/fetch and sorts them into the group
        /// fields, then labels the buttons and shows group 1. It returns false only for an empty or
        /// null iurl. A response that can't be read is only logged to the console, and true is
        /// still returned.
        /// </summary>
        public bool get_payment_list(string iurl)
        {
            if (iurl == "" || iurl == null)
            {
                return false;
            }

            string addr;
            addr = iurl;
            addr = addr + "/api/v1/user/plan/fetch";
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // An empty dictionary serialises to "{}".
            string jss = JsonConvert.SerializeObject(dic);

            // The request sits outside the try, so its exceptions reach the caller. A failure
            // inside the loop is only written to the console.
            var res = JsonSend(addr, jss, "GET", "application/json");
            try
            {
                Data_fetch_payment_data data = JsonConvert.DeserializeObject<Data_fetch_payment_data>(res);
                string plan_name1 = "";
                string plan_name2 = "";
                string plan_name3 = "";
                string plan_name4 = "";
                string plan_name5 = "";
                string plan_name6 = "";
                string plan_name7 = "";
                string plan_name8 = "";
                string plan_name9 = "";
                string plan_name10 = "";
                string plan_name11 = "";
                string plan_name12 = "";
                string plan_name13 = "";
                string plan_name14 = "";
                string plan_name15 = "";
                string plan_name16 = "";
                plan_name1 = local_dataget("Gp1_shop_plan_name1");
                plan_name2 = local_dataget("Gp1_shop_plan_name2");
                plan_name3 = local_dataget("Gp1_shop_plan_name3");
                plan_name4 = local_dataget("Gp1_shop_plan_name4");
                plan_name5 = local_dataget("Gp2_shop_plan_name1");
                plan_name6 = local_dataget("Gp2_shop_plan_name2");
                plan_name7 = local_dataget("Gp2_shop_plan_name3");
                plan_name8 = local_dataget("Gp2_shop_plan_name4");
                plan_name9 = local_dataget("Gp3_shop_plan_name1");
                plan_name10 = local_dataget("Gp3_shop_plan_name2");
                plan_name11 = local_dataget("Gp3_shop_plan_name3");
                plan_name12 = local_dataget("Gp3_shop_plan_name4");
                plan_name13 = local_dataget("Gp4_shop_plan_name1");
                plan_name14 = local_dataget("Gp4_shop_plan_name2");
                plan_name15 = local_dataget("Gp4_shop_plan_name3");
                plan_name16 = local_dataget("Gp4_shop_plan_name4");
                // Each plan's content is reduced to plain text and stored back into d.content, so
                // the group fields and the saved Gp*_shoplan_content keys hold the cleaned text.
                foreach (Data_fetch_payment_list d in data.data)
                {
                    string value_string;
                    if (!isEmpty(d.content))
                    {
                        // InputText turns line-break and paragraph tags into the two characters
                        // "/n" and strips other tags. The replacements below then delete those
                        // "/n" markers, leftover tag text, every space and every semicolon.
                        value_string = InputText(d.content);
                       
                    } else
                    {
                        value_string = "";
                    }
                    string overtext;
                    // Example: for "<p>Fast</p><br/>Cheap", InputText gives "/nFast/nCheap" and
                    // this chain gives "FastCheap".
                    overtext = value_string.Replace("</br>", "");
                    overtext = overtext.Replace("<ul>", "");
                    overtext = overtext.Replace("<li>", "");
                    overtext = overtext.Replace("<p>", "");
                    overtext = overtext.Replace("</ul>", "");
                    overtext = overtext.Replace("</li>", "");
                    overtext = overtext.Replace("</p>", "");
                    overtext = overtext.Replace("/n", "");
                    overtext = overtext.Replace("&nbsp", "");
                    overtext = overtext.Replace(" ", "");
                    overtext = overtext.Replace(";", "");
                    // Each pass turns every pair of newlines into one, so three passes shrink a
                    // run of up to eight newlines to one: 8 to 4 to 2 to 1. A run of nine goes 9
                    // to 5 to 3 to 2 and keeps two.
                    overtext = overtext.Replace("\n\n", "\n");
                    overtext = overtext.Replace("\n\n", "\n");
                    overtext = overtext.Replace("\n\n", "\n");
                    // value_string is reused here. When the InputText result is longer than three
                    // characters, it now holds only the first character of the cleaned text, and a
                    // leading newline then makes the cleaned text lose its first two characters.
                    // For shorter results value_string keeps the InputText text, and the check
                    // compares the whole string.
                    if( value_string.Length > 3 )
                    {
                        value_string = overtext.Substring(0, 1);
                    }
                   
                    if(value_string == "\n")
                    {
                        overtext = overtext.Substring(2);
                    }
                    try
                    {
                        d.content = overtext;
                    }
                    catch (Exception e)
                    {
                        SaveLog("套餐说明格式不正确");
                    }

                    if (isEmpty(d.onetime_price)) //月套餐
                    {
                        // Plans with no one-time price count as monthly groups in the order
                        // received. The first four go to MainPaymentGroup1..4, and any later one
                        // raises MonthlyPlanCount without being stored. The counter is not reset
                        // here, so it continues from its value on entry.
                        MonthlyPlanCount++;
                        if (MonthlyPlanCount == 1)
                        {
                            MainPaymentGroup1 = d;
                        }
                        if (MonthlyPlanCount == 2)
                        {
                            MainPaymentGroup2 = d;
                        }
                        if (MonthlyPlanCount == 3)
                        {
                            MainPaymentGroup3 = d;
                        }
                        if (MonthlyPlanCount == 4)
                        {
                            MainPaymentGroup4 = d;
                        }
                    }
                    else //流量包
                    {
                        // One-time plans are numbered the same way, with ocnt and OneTimePlan1..4.
                        ocnt++;
                        if (ocnt == 1)
                        {
                            OneTimePlan1 = d;
                        }
                        if (ocnt == 2)
                        {
                            OneTimePlan2 = d;
                        }
                        if (ocnt == 3)
                        {
                            OneTimePlan3 = d;
                        }
                        if (ocnt == 4)
                        {
                            OneTimePlan4 = d;
                        }
                    }
                }

                // group_init has to run after the loop, because its button labels depend on the
                // final MonthlyPlanCount and ocnt.
                group_init();

                buttonGroup1_load();
            }
            catch (Exception e)
            {
                System.Console.Write("连接服务器失败!");
            }

            return true;

        }


        /// <summary>
        /// Reads the account expiry from board_addr plus /api/v1/user/info and stores it in
        /// Global_expired_data as a yyyy-MM-dd string. It returns true only when that succeeds.
        /// </summary>
        public bool get_getinfo()
        {
            string addr;
            addr = board_addr;
            if (addr == "" || addr == null)
            {
                return false;
            }
            addr = addr + "/api/v1/user/info";

            Dictionary<string, string> dic = new Dictionary<string, string>();
            string jss = JsonConvert.SerializeObject(dic);

            var res = JsonSend(addr, jss, "GET", "application/json");

            // A null or non-numeric expired_at makes long.Parse throw. The method then returns
            // false and leaves Global_expired_data as it was.
            try
            {
                Data_get_getinfo data = JsonConvert.DeserializeObject<Data_get_getinfo>(res);
                System.DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                // expired_at is taken as seconds, and a TimeSpan tick is 100 ns, so the value is
                // multiplied by 10,000,000. For example, 86400 becomes one day, which is added to
                // the 1970 epoch after its conversion to local time.
                long lTime = long.Parse(data.data.expired_at) * 10000000;
                System.TimeSpan toNow = new System.TimeSpan(lTime);
                DateTime dateTime;
                dateTime = dtStart.Add(toNow);
                if(String.IsNullOrEmpty(dateTime.ToString()))
                {
                    dateTime = DateTime.Now;
                }
                Global_expired_data = dateTime.ToString("yyyy-MM-dd");
                return true;
            }
            catch (Exception e)
            {
                System.Console.Write("连接服务器失败!");
            }
            return false;
        }


        /// <summary>
        /// Reads the guest configuration using the board_addr stored in XMLFile1.xml, not the
        /// board_addr field the other calls use, and stores both email-verify flags as received.
        /// googlecheck_flg is set to 1 when either recaptcha field is "1" and is never cleared
        /// here. It returns true whether or not the response could be read.
        /// </summary>
        public bool guest_config()
        {
            string addr;
            addr = local_dataget("board_addr");
            if (addr == "" || addr == null)
            {
                return false;
            }
            addr = addr + "/api/v1/guest/comm/config";

            Dictionary<string, string> dic = new Dictionary<string, string>();
            string jss = JsonConvert.SerializeObject(dic);

            var res = JsonSend(addr, jss, "GET", "application/json");

            try
            {
                pregist.Data_guest data = JsonConvert.DeserializeObject<pregist.Data_guest>(res);
                local_datasave("isEmailVerify", data.Data.isEmailVerify);
                local_datasave("is_email_verify", data.Data.is_email_verify);
                if((data.Data.isRecaptcha == "1")|| (data.Data.is_recaptcha == "1"))
                {
                    googlecheck_flg = 1;
                }
                
            }
            catch (Exception e)
            {
                System.Console.Write("连接服务器失败!");
            }

            return true;
        }

        /// <summary>
        /// Loads the subscription details: the subscription URL, total and used traffic in MiB, the
        /// used percentage and the reset day. It then downloads the subscription body itself. It
        /// returns true only when the whole outer try completes.
        /// </summary>
        public bool get_subscribe()
        {
            string addr;
            addr = board_addr;
            if (addr == "" || addr == null)
            {
                return false;
            }
            addr = addr + "/api/v1/user/getSubscribe";

            Dictionary<string, string> dic = new Dictionary<string, string>();
            string jss = JsonConvert.SerializeObject(dic);

            var res = JsonSend(addr, jss, "GET", "application/json");

            try
            {
                Data_get_subscribe data = JsonConvert.DeserializeObject<Data_get_subscribe>(res);
                // Global_base64_vip holds the subscription URL itself, while the downloaded body
                // goes to Base64Subscription below.
                Global_base64_vip = data.data.subscribe_url;


                long tt;
                tt = long.Parse(data.data.transfer_enable);
                // transfer_enable is in bytes. Two integer divisions by 1024 give whole MiB and
                // drop any remainder: 10737418240 becomes 10240.
                tt = (tt / 1024) / 1024;

                Global_data_package_total = tt.ToString();

                long tt1;
                // Used traffic is upload plus download, converted the same way, so usage below 1
                // MiB shows as 0.
                tt1 = long.Parse(data.data.Upload) + long.Parse(data.data.Download);
                tt1 = (tt1 / 1024) / 1024;
                Global_data_package_used = tt1.ToString();

                float tt2;
                float tt3;
                // Copying to float makes the percentage division fractional. As integers, 512 /
                // 10240 would be 0; as floats it gives 5 percent.
                tt2 = tt1;
                tt3 = tt;
                // In float, dividing by a zero total would give NaN or infinity, so the bar is set
                // to 0 instead.
                if (tt3 != 0)
                {
                    Global_progressbar_percent = ((tt2 / tt3) * 100);
                }
                else
                {
                    Global_progressbar_percent = 0;
                }



                //----get_sub_content

                try
                {
                    // Only a WebException is caught here. Any other exception, such as the one
                    // DownloadData raises for a null subscribe_url, goes to the outer catch, so
                    // Global_reset_day is left unset and the method returns false.
                    if (data.data.subscribe_url != "")
                    {
                        WebClient MyWebClient = new WebClient();
                        MyWebClient.UseDefaultCredentials = false; // 不向订阅地址的主机发送本机的登录凭据
                        Byte[] pageData = MyWebClient.DownloadData(data.data.subscribe_url); //从指定网站下载数据
                        // The body is decoded with the system's default encoding, then kept both
                        // in the b64v entry and in Base64Subscription.
                        string pageHtml = Encoding.Default.GetString(pageData);

                        local_datasave("b64v", pageHtml);
                        Base64Subscription = pageHtml;
                    }
                    else
                    {
                        // An empty URL clears b64v, while Base64Subscription keeps its earlier
                        // value.
                        local_datasave("b64v", "");
                    }
                }
                catch (WebException ex)
                {
                    System.Console.WriteLine(ex.Message.ToString());
                }



                Global_reset_day = data.data.reset_day;
                return true;
            }
            catch (Exception e)
            {
                System.Console.Write("连接服务器失败!");
            }

            return false;

        }

        /// <summary>
        /// Runs of two or more whitespace characters become one space, br tags and opening p tags
        /// become the marker "/n", nbsp entities with a space before them become one space, every
        /// other tag is dropped and single quotes are doubled. Input that is only whitespace
        /// returns an empty string.
        /// </summary>
        public string InputText(string text)
        {
            text = text.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            text = Regex.Replace(text, @"[\s]{2,}", " ");
            // A run of adjacent <br>, <br/> tags gives one "/n", while each opening p tag gives
            // its own. Closing </p> tags don't match here, because a slash follows the <, so the
            // tag-stripping pattern two lines down removes them.
            text = Regex.Replace(text, @"(<[b|B][r|R]/*>)+|(<[p|P](.|\n)*?>)", "/n");
            // The entity matches only when a space comes before it, so an &nbsp; with no space in
            // front stays in the text.
            text = Regex.Replace(text, @"( \s*&[n|N][b|B][s|S][p|P];\s*)+", " ");
            text = Regex.Replace(text, @"<(.|\n)*?>", string.Empty);
            // Each single quote is doubled, so a text with one apostrophe comes back with two.
            text = text.Replace("'", "''");
            return text;
        }

        /// <summary>
        /// Saves up to four payment methods under pay_method_id, name, icon and payment, numbered 1
        /// to 4, and the total count in pay_method_cnt. The count includes methods past the fourth,
        /// which are not saved: six methods fill slots 1 to 4 and store "6". If the loop throws,
        /// pay_method_cnt is not updated, and true is returned anyway.
        /// </summary>
        public bool get_payment_method(string iurl)
        {
            if (iurl == "" || iurl == null)
            {
                return false;
            }

            string addr;
            addr = iurl;
            addr = addr + "/api/v1/user/order/getPaymentMethod";
            Dictionary<string, string> dic = new Dictionary<string, string>();

            string jss = JsonConvert.SerializeObject(dic);

            var res = JsonSend(addr, jss, "GET", "application/json");


            try
            {
                Data_fetch_payment_method_data data = JsonConvert.DeserializeObject<Data_fetch_payment_method_data>(res);
                int i = 0;
                foreach (Data_fetch_payment_method_list payment_item in data.data)
                {
                    if (i == 0)
                    {
                        local_datasave("pay_method_id1", payment_item.id);
                        local_datasave("pay_method_name1", payment_item.name);
                        local_datasave("pay_method_icon1", payment_item.icon);
                        local_datasave("pay_method_payment1", payment_item.payment);

                    }

                    if (i == 1)
                    {
                        local_datasave("pay_method_id2", payment_item.id);
                        local_datasave("pay_method_name2", payment_item.name);
                        local_datasave("pay_method_icon2", payment_item.icon);
                        local_datasave("pay_method_payment2", payment_item.payment);

                    }

                    if (i == 2)
                    {
                        local_datasave("pay_method_id3", payment_item.id);
                        local_datasave("pay_method_name3", payment_item.name);
                        local_datasave("pay_method_icon3", payment_item.icon);
                        local_datasave("pay_method_payment3", payment_item.payment);

                    }

                    if (i == 3)
                    {
                        local_datasave("pay_method_id4", payment_item.id);
                        local_datasave("pay_method_name4", payment_item.name);
                        local_datasave("pay_method_icon4", payment_item.icon);
                        local_datasave("pay_method_payment4", payment_item.payment);

                    }

                    i++;
                }
                local_datasave("pay_method_cnt", i.ToString());
            }
            catch (Exception e)
            {
                System.Console.Write("连接服务器失败!");
            }

            return true;

        }

        /// <summary>
        /// Pays an order made by creat_order, sending created_new_trad_no and pay_method_id_choice
        /// as trade_no and method. It returns false before any request if either one is empty. For
        /// the AlipayF2F choice, the returned data is saved as strCode, then a qr is created and
        /// ShowDialog is called on it. Any other choice treats data as a payment URL.
        /// </summary>
        public bool checkout_order()
        {
            string addr;
            addr = board_addr;
            if (addr == "" || addr == null)
            {
                return false;
            }

            addr = addr + "/api/v1/user/order/checkout";

            Dictionary<string, string> dic = new Dictionary<string, string>();

            string trad_no;
            string method_id;
            string payment_choice;
            trad_no = local_dataget("created_new_trad_no");
            method_id = local_dataget("pay_method_id_choice");
            payment_choice = local_dataget("pay_method_payment_choice");
            if (trad_no == "" || method_id == "")
            {
                return false;
            }

            dic.Add("trade_no", trad_no);
            dic.Add("method", method_id);
            string jss = JsonConvert.SerializeObject(dic);

            var res = JsonSend(addr, jss, "POST", "application/json");


            try
            {
                Data_checkout_order data = JsonConvert.DeserializeObject<Data_checkout_order>(res);
                // A null data field returns false, with nothing saved or opened.
                if (data.data != null)
                {
                    if (payment_choice == "AlipayF2F")
                    {
                        local_datasave("strCode", data.data);
                        new qr().ShowDialog();
                    }
                    else
                    {
                        // The returned data is opened through the shell only when it parses as an
                        // absolute http or https URL. Anything else makes the method return false
                        // without opening anything.
                        if (!Uri.TryCreate(data.data, UriKind.Absolute, out Uri payUri)
                            || (payUri.Scheme != Uri.UriSchemeHttp && payUri.Scheme != Uri.UriSchemeHttps))
                        {
                            return false;
                        }
                        Process.Start(new ProcessStartInfo(data.data) { UseShellExecute = true });
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                System.Console.Write("订单!");
            }

            return false;
        }


        /// <summary>
        /// Creates an order for plan_id_choice and period_choice, and stores the returned trade
        /// number as created_new_trad_no for checkout_order. It returns false when either choice is
        /// empty, when data is null, or when the response can't be read.
        /// </summary>
        public bool creat_order()
        {
            string addr;
            addr = board_addr;
            if (addr == "" || addr == null)
            {
                return false;
            }

            addr = addr + "/api/v1/user/order/save";

            Dictionary<string, string> dic = new Dictionary<string, string>();

            string plan_id_choice;
            string period_choice;

            plan_id_choice = local_dataget("plan_id_choice");
            period_choice = local_dataget("period_choice");
            if (plan_id_choice == "" || period_choice == "")
            {
                return false;
            }

            dic.Add("plan_id", plan_id_choice);
            dic.Add("period", period_choice);

            string jss = JsonConvert.SerializeObject(dic);

            var res = JsonSend(addr, jss, "POST", "application/json");


            try
            {
                Data_create_order data = JsonConvert.DeserializeObject<Data_create_order>(res);
                if (data.data != null)
                {
                    // This overwrites any trade number from an earlier order, so checkout_order
                    // always uses the latest one.
                    local_datasave("created_new_trad_no", data.data);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                System.Console.Write("订单!");
            }

            return false;
        }

        // cancel order
        public bool cancel_order()
        {
            // Cancels the order whose number get_order_list saved as trade_no_cancel. Once the
            // address and number checks pass, it returns true on every path, including a server
            // message or a failed read, so true does not mean the order was cancelled.
            string addr;
            addr = board_addr;
            if (addr == "" || addr == null)
            {
                return false;
            }

            addr = addr + "/api/v1/user/order/cancel";

            Dictionary<string, string> dic = new Dictionary<string, string>();

            string trade_no_cancel;

            trade_no_cancel = local_dataget("trade_no_cancel");
            if (trade_no_cancel == "")
            {
                return false;
            }


            dic.Add("trade_no", trade_no_cancel);


            string jss = JsonConvert.SerializeObject(dic);

            var res = JsonSend(addr, jss, "POST", "application/json");

            try
            {
                Data_cancel_order data = JsonConvert.DeserializeObject<Data_cancel_order>(res);
                // The two server messages compared here are only written to the console, and the
                // return value stays true for both.
                if (data.message == "订单不存在")
                {
                    System.Console.Write("订单不存在");
                }
                if (data.message == "只可以取消待支付订单")
                {
                    System.Console.Write("只可以取消待支付订单");
                }

                return true;
            }
            catch (Exception e)
            {
                System.Console.Write("1连接服务器失败!");
            }

            return true;
        }

        //get order list save trad-no and search it
        public bool get_order_list()
        {
            string addr;
            addr = board_addr;
            if (addr == "" || addr == null)
            {
                return false;
            }
            addr = addr + "/api/v1/user/order/fetch";
            Dictionary<string, string> dic = new Dictionary<string, string>();

            string jss = JsonConvert.SerializeObject(dic);

            var res = JsonSend(addr, jss, "GET", "application/json");
            // A failed request or a null order list is caught, and counts as no order found.
            try
            {
                Root_Orderlist_DataItem data = JsonConvert.DeserializeObject<Root_Orderlist_DataItem>(res);
                int i = 0;
                foreach (Orderlist_DataItem orderitem in data.data)
                {
                    i++;
                    // The first order with status "0" is saved for cancel_order, and later ones are
                    // ignored. False means none was found.
                    if (orderitem.status == "0")
                    {
                        local_datasave("trade_no_cancel", orderitem.trade_no);
                        return true;
                    }

                }
            }
            catch (Exception e)
            {
                System.Console.Write("连接服务器失败!");
            }
            return false;
        }


        /// <summary>
        /// Labels the four group buttons in the same layout the buttonGroupN_load methods use. The
        /// first MonthlyPlanCount buttons, at most three, show monthly group names, the next one
        /// shows the one-time label when ocnt is not zero, and the rest are blanked. Example: two
        /// monthly groups plus some one-time plans give buttons 1 and 2 the group names, button 3
        /// the one-time label, and leave button 4 empty.
        /// </summary>
        public void group_init()
        {
            if ("true" == local_dataget("login_state"))
            {
                if (MonthlyPlanCount == 0)  //无
                {
                    if (ocnt != 0)
                    {
                        button_Gp1_name.Text = "流量套餐";
                        button_Gp2_name.Text = "";
                        button_Gp3_name.Text = "";
                        button_Gp4_name.Text = "";
                    }
                    else
                    {
                        button_Gp1_name.Text = "";
                        button_Gp2_name.Text = "";
                        button_Gp3_name.Text = "";
                        button_Gp4_name.Text = "";
                    }

                }
                else if (MonthlyPlanCount == 1) //1
                {
                    button_Gp1_name.Text = MainPaymentGroup1.name;
                    if (ocnt != 0)
                    {
                        button_Gp2_name.Text = "流量套餐";
                        button_Gp3_name.Text = "";
                        button_Gp4_name.Text = "";
                    }
                    else
                    {
                        button_Gp2_name.Text = "";
                        button_Gp3_name.Text = "";
                        button_Gp4_name.Text = "";
                    }

                }
                else if (MonthlyPlanCount == 2) //2
                {
                    button_Gp1_name.Text = MainPaymentGroup1.name;
                    button_Gp2_name.Text = MainPaymentGroup2.name;
                    if (ocnt != 0)
                    {
                        button_Gp3_name.Text = "流量套餐";
                        button_Gp4_name.Text = "";
                    }
                    else
                    {
                        button_Gp3_name.Text = "";
                        button_Gp4_name.Text = "";
                    }

                }
                else if (MonthlyPlanCount >= 3) //3及以上
                {
                    // With three or more monthly groups, only three names are shown before the
                    // one-time button, so a fourth group's name does not appear.
                    button_Gp1_name.Text = MainPaymentGroup1.name;
                    button_Gp2_name.Text = MainPaymentGroup2.name;
                    button_Gp3_name.Text = MainPaymentGroup3.name;
                    if (ocnt != 0)
                    {
                        button_Gp4_name.Text = "流量套餐";
                    }
                    else
                    {
                        button_Gp4_name.Text = "";
                    }

                }
                else
                {
                    button_Gp1_name.Text = "普通包月套餐";
                    button_Gp2_name.Text = "高级包月套餐";
                    button_Gp3_name.Text = "至尊包月套餐";
                    button_Gp4_name.Text = "流量套餐";
                }

            }
            else
            {
                // When logged out, fixed labels and per-month texts are set, but the price texts
                // and the row visibility are left as they are.
                button_Gp1_name.Text = "普通包月套餐";
                button_Gp2_name.Text = "高级包月套餐";
                button_Gp3_name.Text = "至尊包月套餐";
                button_Gp4_name.Text = "流量套餐";
                text_shop_plan_title1.Text = "月付";
                text_shop_plan_describe1.Text = "0.9元/月";
                text_shop_plan_title2.Text = "季付";
                text_shop_plan_describe2.Text = "0.8元/月";
                text_shop_plan_title3.Text = "半年付";
                text_shop_plan_describe3.Text = "0.7元/月";
                text_shop_plan_title4.Text = "年付";
                text_shop_plan_describe4.Text = "0.6元/月";
            }
        }
        //local_datasave 更新一条已有数据
        private void local_datasave(string data_name, string data_content)
        {
            // lockObject serialises every read and write of XMLFile1.xml, so a load in one thread
            // can't interleave with a save in another. Each call loads the whole file again,
            // changes the matching nodes and saves.
            lock (lockObject)
            {
                System.Xml.XmlDocument save_xml = new System.Xml.XmlDocument();
                string XmlFilename = @"XMLFile1.xml";
                save_xml.Load(XmlFilename);
                // Only existing elements under /UserRecord/AliasRecord/AliasRecord are updated. A
                // name with no element writes nothing, and the file is not saved. data_name goes
                // into the XPath as is, so it must be a plain element name. A null value is stored
                // as an empty string.
                System.Xml.XmlNodeList QueryXML = save_xml.SelectNodes("/UserRecord/AliasRecord/AliasRecord/" + data_name);
                foreach (System.Xml.XmlNode item in QueryXML)
                {
                    item.InnerText = data_content ?? "";
                    // The file is saved once for each matching node, so one match means a single
                    // save.
                    save_xml.Save(XmlFilename);// 保存修改的XML文件内容
                }
            }
        }

        //给_data查值
        private string local_dataget(string data_name)
        {
            lock (lockObject)
            {
                System.Xml.XmlDocument get_xml = new System.Xml.XmlDocument();
                string XmlFilename = @"XMLFile1.xml";
                get_xml.Load(XmlFilename);
                // When several elements share the name, the last one wins. When none matches, the
                // result is an empty string, which callers such as creat_order treat as not set.
                System.Xml.XmlNodeList QueryXML = get_xml.SelectNodes("/UserRecord/AliasRecord/AliasRecord/" + data_name);
                string strData = "";
                foreach (System.Xml.XmlNode item in QueryXML)
                {
                    strData = item.InnerText;
                }
                return strData;
            }
        }

        //渠道配置 只读
        private string cs_dataget(string data_name)
        {
            // Reads from the same XML store, through local_dataget.
            return local_dataget(data_name);
        }

        //还原javascript escape()的 %XX 和 %uXXXX
        public static string UnEscape(string str)
        {
            // Decodes %uXXXX as one UTF-16 code unit and %XX as one character from 0 to 255. A %
            // that isn't followed by enough valid hex digits is copied unchanged. Example:
            // "%41%u0042%zz" gives "AB%zz".
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < str.Length)
            {
                // i + 5 < str.Length checks that the whole six-character %uXXXX form lies within
                // the string before Substring reads its four digits. The %XX form needs i + 2 to
                // be a valid index in the same way.
                if (str[i] == '%' && i + 5 < str.Length && str[i + 1] == 'u'
                    && int.TryParse(str.Substring(i + 2, 4), System.Globalization.NumberStyles.HexNumber, null, out int u))
                {
                    sb.Append((char)u);
                    i += 6;
                }
                else if (str[i] == '%' && i + 2 < str.Length
                    && int.TryParse(str.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, null, out int b))
                {
                    sb.Append((char)b);
                    i += 3;
                }
                else
                {
                    sb.Append(str[i]);
                    i++;
                }
            }
            return sb.ToString();
        }

        public static void SetHeaderValue(WebHeaderCollection header, string name, string value)
        {
            // Set replaces any earlier value of the header instead of adding a second one.
            header.Set(name, value);
        }

        // 发送http请求 返回json
        public string JsonSend(string url, string jsonParas, string method, string contentType = "application/json")
        {
            // Returns the raw response body, or "" when the request stream can't be opened or no
            // response arrives. The authorization value is read from the XML store on every call
            // and sent as it is, even when empty.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Method = method;
            SetHeaderValue(httpWebRequest.Headers, "authorization", local_dataget("authorization"));
            httpWebRequest.ContentType = contentType;

            //如果post方法，发送数据
            if (method == "POST")
            {
                // Only POST sends jsonParas, encoded as UTF-8, with ContentLength set to its byte
                // count. A GET sends no body, so the callers' "{}" is never sent for GET.
                byte[] bs = Encoding.UTF8.GetBytes(jsonParas);
                httpWebRequest.ContentLength = bs.Length;
                System.IO.Stream reqStream;
                try
                {
                    reqStream = httpWebRequest.GetRequestStream();
                }
                catch (Exception)
                {
                    Console.Write("连接服务器失败!");
                    return "";
                }
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
            }
            HttpWebResponse httpWebResponse;
            try
            {
                httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            }
            catch (WebException e)
            {
                // An HTTP error status raises a WebException that still carries the server's
                // response, so its body is read and returned like a success. Only a failure with
                // no response at all gives "". Exceptions other than WebException reach the
                // caller.
                httpWebResponse = e.Response as HttpWebResponse;
            }
            if (httpWebResponse == null)
            {
                return "";
            }
            // The body is always decoded as UTF-8, whatever charset the server declares.
            System.IO.StreamReader streamReader = new System.IO.StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8);
            string result = streamReader.ReadToEnd();
            streamReader.Close();
            return result;
        }

    }
}
