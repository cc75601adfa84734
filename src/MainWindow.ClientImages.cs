/*
 * Fills up to three image slots on the main window, AdImage, clad and clad2, from two stored
 * picture addresses and a third stored value that is unescaped and then decoded. It also records
 * in local storage which source ended up in which slot. Every method reads the same three inputs
 * through local_dataget, and the non-empty ones fill the slots in the fixed order pc1, pc2, then
 * the decoded value, so no slot is used while an earlier one is empty. The assignment is written
 * back with local_datasave under "adm", "adc1" and "adc2", with the values "pc1", "pc2" or "pcm".
 * ShowClientImagesV1, ShowClientImagesV2 and InitializeTitleAndClientImages handle all eight empty
 * or non-empty combinations, while the numbered Pass methods act only when all three inputs are
 * present; all of them set WPF control properties, so they belong on the UI thread.
 */
using ReactiveUI;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using talreDex.ViewModels;

namespace talreDex.Views
{
    public partial class MainWindow : ReactiveWindow<MainWindowViewModel>
    {

        /// <summary>
        /// Eight if-blocks, one per combination of s, s2 and s5 being empty or not. Because the
        /// three values are locals that never change between the checks, the conditions are
        /// mutually exclusive and together cover every case, so exactly one block runs. Each filled
        /// slot gets a new BitmapImage and is made Visible, and each unused slot is set Hidden.
        /// Keys for slots not used in the chosen case are not written, so they keep whatever an
        /// earlier call stored.
        /// </summary>
        private void ShowClientImagesV1() {
             
            // Every '|' in the stored value becomes '&' before the string is treated as a URI,
            // e.g. "img.png?w=1|h=2" becomes "img.png?w=1&h=2". Only the two pc values get this
            // step; the third goes through UnEscape and DecodeText instead.
            string s = local_dataget("pc1_client_pic").Replace("|", "&");
            string s2 = local_dataget("pc2_client_pic").Replace("|", "&");

            // The third source is unescaped first and the result is decoded afterwards, so
            // swapping the two calls would pass DecodeText a different string. The checks below
            // compare against "" only, so a whitespace-only result still counts as present.
            string s5 = DecodeText(UnEscape(local_dataget("cdpul")));
            
            // Nothing to show, so all three slots are hidden. Their Source properties are left as
            // they were, so an image set by an earlier call stays attached but invisible.
            if (s == "" && s2 == "" && s5 == "")
            {
                AdImage.Visibility = Visibility.Hidden;
                clad.Visibility = Visibility.Hidden;
                clad2.Visibility = Visibility.Hidden;
            }
            // Only pc1 is present: it takes the main slot AdImage, "adm" records "pc1", and the
            // two extra slots are hidden.
            if (s != "" && s2 == "" && s5 == "")
            {
                local_datasave("adm","pc1");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Hidden;
                clad2.Visibility = Visibility.Hidden;
            }

            // Only pc2 is present: it moves up into AdImage rather than clad, so "adm" records
            // "pc2" here. The same storage key can therefore name either source, depending on
            // which inputs are empty.
            if (s =="" && s2 != "" && s5 == "")
            {
                local_datasave("adm", "pc2");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Hidden;
                clad2.Visibility = Visibility.Hidden;
            }

            // pc1 and pc2 are present: pc1 keeps AdImage, and pc2 goes to clad and is recorded
            // under "adc1". clad2 stays hidden because the decoded value is empty.
            if (s != "" && s2 != "" && s5 == "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                 
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Hidden;
            }

            // Only the decoded value is present: it fills AdImage, and "adm" records "pcm", the
            // name every method uses for this third source.
            if (s == "" && s2 == "" && s5 != "")
            {
                local_datasave("adm", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Hidden;
                clad2.Visibility = Visibility.Hidden;
            }

            // pc1 and the decoded value are present: with pc2 absent, the decoded value takes clad
            // rather than clad2, and "adc1" records "pcm".
            if (s != "" && s2 == "" && s5 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Hidden;
            }

            // pc2 and the decoded value are present: pc2 takes AdImage and the decoded value takes
            // clad, so "adm" is "pc2" and "adc1" is "pcm".
            if (s == "" && s2 != "" && s5 != "")
            {
                local_datasave("adm", "pc2");
                local_datasave("adc1", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Hidden;
            }

            // All three are present, the only case that uses clad2 and writes "adc2". The three
            // storage writes happen before any Uri or BitmapImage is built, so if building one of
            // them throws, the stored record has already been updated.
            if (s != "" && s2 != "" && s5 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                local_datasave("adc2", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                BitmapImage myBitmapImage3 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad2.Source = myBitmapImage3;
                
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Handles only the all-present case, with the same slot order and storage writes as the
        /// last block of ShowClientImagesV1. If any of the three inputs is empty, the method still
        /// reads storage but changes neither the window nor the stored keys, so the earlier images
        /// and visibility remain.
        /// </summary>
        private void ShowThreeClientImagesPass1()
        {

            // Same inputs as every other method here: the pc values with '|' turned into '&', and
            // the third value unescaped and then decoded.
            string s = local_dataget("pc1_client_pic").Replace("|", "&");
            string s2 = local_dataget("pc2_client_pic").Replace("|", "&");

            string s5 = DecodeText(UnEscape(local_dataget("cdpul")));
            
                // Requires all three to be non-empty; a single empty string, for example s2 == "",
                // skips the whole block.
                if (s != "" && s2 != "" && s5 != "") {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                local_datasave("adc2", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                BitmapImage myBitmapImage3 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad2.Source = myBitmapImage3;
                
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Reads and tests the three inputs exactly like ShowThreeClientImagesPass1. When all are
        /// present, it places pc1, pc2 and the decoded value in AdImage, clad and clad2; otherwise
        /// it writes nothing to the window or to storage.
        /// </summary>
        private void ShowThreeClientImagesPass2()
        {

            string s = local_dataget("pc1_client_pic").Replace("|", "&");
            string s2 = local_dataget("pc2_client_pic").Replace("|", "&");

            // The reading and decoding run on every call, even when the check below then skips the
            // block.
            string s5 = DecodeText(UnEscape(local_dataget("cdpul")));
            
                if (s != "" && s2 != "" && s5 != "")
            {
                // "adm", "adc1" and "adc2" are written in slot order before the images are built.
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                local_datasave("adc2", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                BitmapImage myBitmapImage3 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad2.Source = myBitmapImage3;

                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Another all-or-nothing variant: it acts only when pc1, pc2 and the decoded value are all
        /// non-empty, and then fills all three slots and makes them Visible.
        /// </summary>
        private void ShowThreeClientImagesPass3()
        {

            string s = local_dataget("pc1_client_pic").Replace("|", "&");
            string s2 = local_dataget("pc2_client_pic").Replace("|", "&");

            string s5 = DecodeText(UnEscape(local_dataget("cdpul")));
            
                if (s != "" && s2 != "" && s5 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                local_datasave("adc2", "pcm");
                // Each call builds fresh BitmapImage objects from the strings, so a repeated call
                // replaces the Source objects already set rather than keeping them.
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                BitmapImage myBitmapImage3 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad2.Source = myBitmapImage3;

                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Uses the same all-present check and placement as the other Pass methods. With only two
        /// inputs present, e.g. pc1 and the decoded value, it does nothing at all, whereas
        /// ShowClientImagesV1 would show both.
        /// </summary>
        private void ShowThreeClientImagesPass4()
        {

            string s = local_dataget("pc1_client_pic").Replace("|", "&");
            string s2 = local_dataget("pc2_client_pic").Replace("|", "&");

            string s5 = DecodeText(UnEscape(local_dataget("cdpul")));
            
                if (s != "" && s2 != "" && s5 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                local_datasave("adc2", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                // clad2 is only ever given the decoded value, never pc1 or pc2.
                BitmapImage myBitmapImage3 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad2.Source = myBitmapImage3;

                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Acts only in the all-present case, like its sibling methods, so after a call that acts,
        /// the stored record is adm=pc1, adc1=pc2, adc2=pcm.
        /// </summary>
        private void ShowThreeClientImagesPass5()
        {

            string s = local_dataget("pc1_client_pic").Replace("|", "&");
            string s2 = local_dataget("pc2_client_pic").Replace("|", "&");

            string s5 = DecodeText(UnEscape(local_dataget("cdpul")));
            
                if (s != "" && s2 != "" && s5 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                local_datasave("adc2", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                BitmapImage myBitmapImage3 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad2.Source = myBitmapImage3;

                // Visibility is set only after all three Sources are assigned, so the slots become
                // visible together with their new images.
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same read, test and fill sequence as the other Pass methods, with no branch for partial
        /// input.
        /// </summary>
        private void ShowThreeClientImagesPass6()
        {

            string s = local_dataget("pc1_client_pic").Replace("|", "&");
            string s2 = local_dataget("pc2_client_pic").Replace("|", "&");

            string s5 = DecodeText(UnEscape(local_dataget("cdpul")));
            
                if (s != "" && s2 != "" && s5 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                local_datasave("adc2", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                BitmapImage myBitmapImage3 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad2.Source = myBitmapImage3;

                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The body matches ShowThreeClientImagesPass1 apart from layout, so a change to slot order
        /// or storage keys has to be made in each such method to keep the stored record consistent
        /// for all callers.
        /// </summary>
        private void ShowThreeClientImagesPass7()
        {

            string s = local_dataget("pc1_client_pic").Replace("|", "&");
            string s2 = local_dataget("pc2_client_pic").Replace("|", "&");

            string s5 = DecodeText(UnEscape(local_dataget("cdpul")));

            // One empty input leaves the window exactly as the previous call left it.
            if (s != "" && s2 != "" && s5 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                local_datasave("adc2", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                BitmapImage myBitmapImage3 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad2.Source = myBitmapImage3;
    
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same eight-way branching, slot order and storage writes as ShowClientImagesV1. Unlike
        /// the Pass methods, it also handles partial input and hides unused slots.
        /// </summary>
        private void ShowClientImagesV2() {

            string s = local_dataget("pc1_client_pic").Replace("|", "&");
            string s2 = local_dataget("pc2_client_pic").Replace("|", "&");

            // The decoded value goes through the same UnEscape-then-DecodeText order as elsewhere,
            // so it matches what the other methods compare.
            string s5 = DecodeText(UnEscape(local_dataget("cdpul")));


            // With all inputs empty the slots are hidden, but no key is written, so "adm", "adc1"
            // and "adc2" keep their previous values.
            if (s == "" && s2 == "" && s5 == "")
            {
                AdImage.Visibility = Visibility.Hidden;
                clad.Visibility = Visibility.Hidden;
                clad2.Visibility = Visibility.Hidden;
            }
            if (s != "" && s2 == "" && s5 == "")
            {
                local_datasave("adm", "pc1");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Hidden;
                clad2.Visibility = Visibility.Hidden;
            }

            if (s == "" && s2 != "" && s5 == "")
            {
                local_datasave("adm", "pc2");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Hidden;
                clad2.Visibility = Visibility.Hidden;
            }

            // Two pc sources fill AdImage and clad in priority order, and clad2 is hidden.
            if (s != "" && s2 != "" && s5 == "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;

                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Hidden;
            }

            // The decoded value alone takes AdImage, as in ShowClientImagesV1.
            if (s == "" && s2 == "" && s5 != "")
            {
                local_datasave("adm", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Hidden;
                clad2.Visibility = Visibility.Hidden;
            }

            if (s != "" && s2 == "" && s5 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;

                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Hidden;
            }

            // Without pc1, pc2 moves to AdImage and the decoded value to clad.
            if (s == "" && s2 != "" && s5 != "")
            {
                local_datasave("adm", "pc2");
                local_datasave("adc1", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;

                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Hidden;
            }

            // The only branch here that makes clad2 visible.
            if (s != "" && s2 != "" && s5 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                local_datasave("adc2", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                BitmapImage myBitmapImage3 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad2.Source = myBitmapImage3;

                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Sets the four title images, with the first marked as selected and the other three as
        /// unselected. It then runs the same eight-way slot logic as ShowClientImagesV1.
        /// </summary>
        private void InitializeTitleAndClientImages() {
            

            // pic_title1 gets the selected picture, loaded from a fixed path string under the
            // Views folder.
            BitmapImage myBitmapImage4 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\pic_method_selected.png", UriKind.RelativeOrAbsolute));
            pic_title1.Source = myBitmapImage4;
            // myBitmapImage4 is reassigned for each title, so each of the three unselected titles
            // gets its own BitmapImage even though they load the same file.
            myBitmapImage4 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title2.Source = myBitmapImage4;
            myBitmapImage4 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title3.Source = myBitmapImage4;
            myBitmapImage4 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title4.Source = myBitmapImage4;

            // The client images are read only after the titles are set, so the titles are in place
            // even when all three inputs are empty.
            string s = local_dataget("pc1_client_pic").Replace("|", "&");
            string s2 = local_dataget("pc2_client_pic").Replace("|", "&");

            string s5 = DecodeText(UnEscape(local_dataget("cdpul")));

            // All inputs are empty: the slots are hidden and no slot key is written.
            if (s == "" && s2 == "" && s5 == "")
            {
                AdImage.Visibility = Visibility.Hidden;
                clad.Visibility = Visibility.Hidden;
                clad2.Visibility = Visibility.Hidden;
            }
            // Only pc1 is present: it fills AdImage alone.
            if (s != "" && s2 == "" && s5 == "")
            {
                local_datasave("adm", "pc1");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Hidden;
                clad2.Visibility = Visibility.Hidden;
            }

            if (s == "" && s2 != "" && s5 == "")
            {
                local_datasave("adm", "pc2");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Hidden;
                clad2.Visibility = Visibility.Hidden;
            }

            if (s != "" && s2 != "" && s5 == "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;

                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Hidden;
            }

            // Only the decoded value is present: it takes AdImage and is recorded as "pcm".
            if (s == "" && s2 == "" && s5 != "")
            {
                local_datasave("adm", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Hidden;
                clad2.Visibility = Visibility.Hidden;
            }

            if (s != "" && s2 == "" && s5 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;

                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Hidden;
            }

            // pc2 leads and the decoded value follows in clad; clad2 stays hidden.
            if (s == "" && s2 != "" && s5 != "")
            {
                local_datasave("adm", "pc2");
                local_datasave("adc1", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Hidden;
            }

            // All three are present: pc1, pc2 and the decoded value go to AdImage, clad and clad2,
            // and all three keys are written as in the other methods.
            if (s != "" && s2 != "" && s5 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                local_datasave("adc2", "pcm");
                BitmapImage myBitmapImage = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                AdImage.Source = myBitmapImage;
                BitmapImage myBitmapImage2 = new BitmapImage(new Uri(s2, UriKind.RelativeOrAbsolute));
                clad.Source = myBitmapImage2;
                BitmapImage myBitmapImage3 = new BitmapImage(new Uri(s5, UriKind.RelativeOrAbsolute));
                clad2.Source = myBitmapImage3;
                
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Visible;
            }

        }
  }
}
