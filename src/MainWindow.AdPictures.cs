/*
 * Chooses which of up to three stored image addresses to show in the window's image controls
 * AdImage, clad and clad2, and writes that choice back to local storage. Five methods, picshow,
 * backpic, ShowClientPictures, ccshow and mshow, share the same body. Each reads pc1_client_pic
 * and pc2_client_pic, turning every '|' into '&', and passes cdpul through UnEscape and then
 * DecodeText. The three results are tested for emptiness across all eight combinations. The
 * non-empty ones fill AdImage, clad and clad2 in that order, with pc1 ahead of pc2 ahead of the
 * cdpul value, and any unused control is hidden. For each filled control the method stores its
 * source tag (pc1, pc2 or pcm) under adm, adc1 or adc2, so adm names what sits in AdImage.
 */
using ReactiveUI;
using System;
using talreDex.ViewModels;
using System.Windows.Media.Imaging;

namespace talreDex.Views;

public partial class MainWindow : ReactiveWindow<MainWindowViewModel>
{
    /// <summary>
    /// Rereads the three stored values on every call, so a changed value takes effect the next time
    /// this runs. Each if below needs a different empty/non-empty pattern of s1, s3 and d6, so one
    /// block runs per call.
    /// </summary>
    private void picshow()
    {
        // The swap is plain text substitution: a stored value like x?a=1|b=2 becomes x?a=1&b=2
        // before it is parsed as a Uri.
        string s1 = local_dataget("pc1_client_pic").Replace("|", "&");
        string s3 = local_dataget("pc2_client_pic").Replace("|", "&");
        // Only the cdpul value is decoded. UnEscape runs first and DecodeText runs on its result,
        // and d6's emptiness is judged after both steps.
        var s6 = UnEscape(local_dataget("cdpul"));
        var d6 = DecodeText(s6);
        // With no source at all, the three controls are hidden and nothing is written, so adm,
        // adc1 and adc2 keep whatever an earlier call stored.
        if (s1 == "" && s3 == "" && d6 == "")
        {
            AdImage.Visibility = System.Windows.Visibility.Hidden;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
            // Only pc1 is present. This block has no return, but each later test needs a different
            // pattern, so none of them can match after it and control runs to the end of the
            // method.
            if (s1 != "" && s3 == "" && d6 == "")
        {
            // Only adm is written here. A value left in adc1 or adc2 by an earlier call with more
            // sources stays stored even though clad and clad2 are now hidden.
            local_datasave("adm", "pc1");

                // UriKind.RelativeOrAbsolute lets the same call take either a full address or a
                // relative path without deciding in advance.
                BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
                this.AdImage.Source = image;

                AdImage.Visibility = System.Windows.Visibility.Visible;
                // Hiding a control changes only its Visibility, and its old Source stays set. That
                // is why every branch that shows clad or clad2 assigns its Source first.
                clad.Visibility = System.Windows.Visibility.Hidden;
                clad2.Visibility = System.Windows.Visibility.Hidden;
        }
        
            // With only pc2 present, the pc2 image moves up into AdImage rather than into clad, so
            // the first visible control always gets the first non-empty source.
            if (s1 == "" && s3 != "" && d6 == "")
            {
                local_datasave("adm", "pc2");
                BitmapImage image = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
                this.AdImage.Source = image;

                AdImage.Visibility = System.Windows.Visibility.Visible;
                clad.Visibility = System.Windows.Visibility.Hidden;
                clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
            }
            // With pc1 and pc2 present and cdpul empty, pc1 takes AdImage and pc2 takes clad,
            // recorded as adm=pc1 and adc1=pc2; clad2 stays hidden.
            if (s1 != "" && s3 != "" && d6 == "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
                this.AdImage.Source = image;

                clad.Source = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));

                AdImage.Visibility = System.Windows.Visibility.Visible;
                clad.Visibility = System.Windows.Visibility.Visible;
                clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
            }
        // The decoded cdpul value alone is tagged pcm and, like a lone pc2, shifts up into
        // AdImage.
        if (s1 == "" && s3 == "" && d6 != "")
        {
            local_datasave("adm", "pcm");

            BitmapImage image4 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            this.AdImage.Source = image4;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        // pc1 keeps the first slot and pcm fills clad, not clad2, because the empty pc2 leaves no
        // gap.
        if (s1 != "" && s3 == "" && d6 != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pcm");

            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad.Source = image3;

            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        // pc2 is now first, so the stored tags become adm=pc2 and adc1=pcm.
        if (s1 == "" && s3 != "" && d6 != "")
        {
            local_datasave("adm", "pc2");
            local_datasave("adc1", "pcm");

            BitmapImage image = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad.Source = image3;

            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        // All three are present. This is the only case that shows clad2 and the only one that
        // writes adc2, and as the last pattern tested it needs no return.
        if (s1 != "" && s3 != "" && d6 != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pc2");
            local_datasave("adc2", "pcm");

            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image2 = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
            clad.Source = image2;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad2.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Visible;
        }
    }

    /// <summary>
    /// Same selection as picshow, step for step. Any change to the slot order or the tags has to go
    /// into all five copies to keep them in agreement.
    /// </summary>
    private void backpic()
    {
        // Worked case: if pc1_client_pic holds x?a=1|b=2 and the other two are empty, s1 is
        // x?a=1&b=2 and the pc1-only block below runs.
        string s1 = local_dataget("pc1_client_pic").Replace("|", "&");
        string s3 = local_dataget("pc2_client_pic").Replace("|", "&");
        var s6 = UnEscape(local_dataget("cdpul"));
        var d6 = DecodeText(s6);
        // The test is == "" on all three, so text made only of spaces counts as present and is
        // handed on to the Uri constructor.
        if (s1 == "" && s3 == "" && d6 == "")
        {
            AdImage.Visibility = System.Windows.Visibility.Hidden;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
            // With s1 set and s3 and d6 empty, AdImage shows s1, adm becomes pc1, clad and clad2
            // are hidden, and the method returns at once.
            if (s1 != "" && s3 == "" && d6 == "")
        {
            local_datasave("adm", "pc1");
                BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
                this.AdImage.Source = image;

                AdImage.Visibility = System.Windows.Visibility.Visible;
                clad.Visibility = System.Windows.Visibility.Hidden;
                clad2.Visibility = System.Windows.Visibility.Hidden;
                
                return;
        }
            // Sources are compacted: the lone pc2 image is logged under adm, not adc1.
            if (s1 == "" && s3 != "" && d6 == "")
            {
            local_datasave("adm", "pc2");
                BitmapImage image = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
                this.AdImage.Source = image;

                AdImage.Visibility = System.Windows.Visibility.Visible;
                clad.Visibility = System.Windows.Visibility.Hidden;
                clad2.Visibility = System.Windows.Visibility.Hidden;
                return;
            }
            // adm and adc1 are written in the same order as the controls they describe, AdImage
            // then clad.
            if (s1 != "" && s3 != "" && d6 == "")
            {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pc2");
                BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
                this.AdImage.Source = image;

                clad.Source = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));

                AdImage.Visibility = System.Windows.Visibility.Visible;
                clad.Visibility = System.Windows.Visibility.Visible;
                clad2.Visibility = System.Windows.Visibility.Hidden;
                return;
            }
        // A lone cdpul result writes its pcm tag under adm.
        if (s1 == "" && s3 == "" && d6 != "")
        {
            local_datasave("adm", "pcm");
            BitmapImage image4 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            this.AdImage.Source = image4;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        // clad here holds the decoded image, so its tag is pcm, not pc2.
        if (s1 != "" && s3 == "" && d6 != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pcm");
            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        // The missing pc1 shifts both remaining sources up by one slot.
        if (s1 == "" && s3 != "" && d6 != "")
        {
            local_datasave("adm", "pc2");
            local_datasave("adc1", "pcm");
            BitmapImage image = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        // All three slots are filled, and each of adm, adc1 and adc2 gets its own tag.
        if (s1 != "" && s3 != "" && d6 != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pc2");
            local_datasave("adc2", "pcm");
            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image2 = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
            clad.Source = image2;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad2.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Visible;
        }
    }

    /// <summary>
    /// Third copy, kept identical to picshow. Calling it twice with unchanged storage gives the
    /// same display and the same stored tags.
    /// </summary>
    private void ShowClientPictures()
    {
        string s1 = local_dataget("pc1_client_pic").Replace("|", "&");
        string s3 = local_dataget("pc2_client_pic").Replace("|", "&");
        var s6 = UnEscape(local_dataget("cdpul"));
        var d6 = DecodeText(s6);
        // Reading the tests as bits for (s1, s3, d6), the order below is 000, 100, 010, 110, 001,
        // 101, 011, 111.
        if (s1 == "" && s3 == "" && d6 == "")
        {
            AdImage.Visibility = System.Windows.Visibility.Hidden;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
            if (s1 != "" && s3 == "" && d6 == "")
        {
            local_datasave("adm", "pc1");
            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            this.AdImage.Source = image;

            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            
            return;
        }
            if (s1 == "" && s3 != "" && d6 == "")
            {
            local_datasave("adm", "pc2");
                BitmapImage image = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
                this.AdImage.Source = image;

                AdImage.Visibility = System.Windows.Visibility.Visible;
                clad.Visibility = System.Windows.Visibility.Hidden;
                clad2.Visibility = System.Windows.Visibility.Hidden;
                return;
            }
            // Pattern 110: the slot order follows the source order, s1 then s3.
            if (s1 != "" && s3 != "" && d6 == "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
                this.AdImage.Source = image;

                clad.Source = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));

                AdImage.Visibility = System.Windows.Visibility.Visible;
                clad.Visibility = System.Windows.Visibility.Visible;
                clad2.Visibility = System.Windows.Visibility.Hidden;
                return;
            }
        if (s1 == "" && s3 == "" && d6 != "")
        {
            local_datasave("adm", "pcm");
            BitmapImage image4 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            this.AdImage.Source = image4;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        // Pattern 101: d6 lands in clad. So adc1 can hold either pc2 or pcm depending on whether
        // pc2 is present, and code that reads adc1 must handle both tags.
        if (s1 != "" && s3 == "" && d6 != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pcm");
            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        if (s1 == "" && s3 != "" && d6 != "")
        {
            local_datasave("adm", "pc2");
            local_datasave("adc1", "pcm");
            BitmapImage image = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        // Pattern 111 is the only one in which adm, adc1 and adc2 are all written in one call,
        // each with a different tag.
        if (s1 != "" && s3 != "" && d6 != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pc2");
            local_datasave("adc2", "pcm");
            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image2 = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
            clad.Source = image2;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad2.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Visible;
        }
    }
    /// <summary>
    /// Fourth copy of the same logic. All three reads happen before any storage write, so the tags
    /// written below cannot affect which branch is picked in the same call.
    /// </summary>
    private void ccshow()
    {
        string s1 = local_dataget("pc1_client_pic").Replace("|", "&");
        string s3 = local_dataget("pc2_client_pic").Replace("|", "&");
        var s6 = UnEscape(local_dataget("cdpul"));
        var d6 = DecodeText(s6);
        // Example: if pc1 and pc2 are empty and cdpul decodes to empty text, everything is hidden
        // here, even when the raw cdpul value is not empty.
        if (s1 == "" && s3 == "" && d6 == "")
        {
            AdImage.Visibility = System.Windows.Visibility.Hidden;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
            if (s1 != "" && s3 == "" && d6 == "")
        {
            local_datasave("adm", "pc1");
            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            this.AdImage.Source = image;

            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            
            return;
        }
            if (s1 == "" && s3 != "" && d6 == "")
            {
            local_datasave("adm", "pc2");
                BitmapImage image = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
                this.AdImage.Source = image;

                AdImage.Visibility = System.Windows.Visibility.Visible;
                clad.Visibility = System.Windows.Visibility.Hidden;
                clad2.Visibility = System.Windows.Visibility.Hidden;
                return;
            }
            // Two client pictures: s1 goes to AdImage and s3 goes to clad.
            if (s1 != "" && s3 != "" && d6 == "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
                this.AdImage.Source = image;

                clad.Source = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));

                AdImage.Visibility = System.Windows.Visibility.Visible;
                clad.Visibility = System.Windows.Visibility.Visible;
                clad2.Visibility = System.Windows.Visibility.Hidden;
                return;
            }
        if (s1 == "" && s3 == "" && d6 != "")
        {
            local_datasave("adm", "pcm");
            BitmapImage image4 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            this.AdImage.Source = image4;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        if (s1 != "" && s3 == "" && d6 != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pcm");
            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        // Pattern 011: the visible images come from pc2 and the decoded value, and because pc1 is
        // empty, pc2's tag goes under adm.
        if (s1 == "" && s3 != "" && d6 != "")
        {
            local_datasave("adm", "pc2");
            local_datasave("adc1", "pcm");
            BitmapImage image = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        // Each new BitmapImage here is a separate object, so the three controls never share an
        // image instance.
        if (s1 != "" && s3 != "" && d6 != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pc2");
            local_datasave("adc2", "pcm");
            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image2 = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
            clad.Source = image2;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad2.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Visible;
        }
    }

    /// <summary>
    /// Fifth copy, matching the other four in its choice of controls and tags.
    /// </summary>
    private void mshow()
    {
        string s1 = local_dataget("pc1_client_pic").Replace("|", "&");
        string s3 = local_dataget("pc2_client_pic").Replace("|", "&");
        var s6 = UnEscape(local_dataget("cdpul"));
        var d6 = DecodeText(s6);
        // If all three are empty, this returns before any storage write.
        if (s1 == "" && s3 == "" && d6 == "")
        {
            AdImage.Visibility = System.Windows.Visibility.Hidden;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
            if (s1 != "" && s3 == "" && d6 == "")
        {
            local_datasave("adm", "pc1");
            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            this.AdImage.Source = image;

            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
            if (s1 == "" && s3 != "" && d6 == "")
            {
            local_datasave("adm", "pc2");
            BitmapImage image = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
                this.AdImage.Source = image;

                AdImage.Visibility = System.Windows.Visibility.Visible;
                clad.Visibility = System.Windows.Visibility.Hidden;
                clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
            // Two client pictures and no decoded value: storage ends with adm=pc1 and adc1=pc2,
            // and adc2 is not written.
            if (s1 != "" && s3 != "" && d6 == "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            this.AdImage.Source = image;

                clad.Source = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));

                AdImage.Visibility = System.Windows.Visibility.Visible;
                clad.Visibility = System.Windows.Visibility.Visible;
                clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        // The decoded value takes AdImage and is stored as adm=pcm.
        if (s1 == "" && s3 == "" && d6 != "")
        {
            local_datasave("adm", "pcm");
            BitmapImage image4 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            this.AdImage.Source = image4;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Hidden;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        if (s1 != "" && s3 == "" && d6 != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pcm");
            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        if (s1 == "" && s3 != "" && d6 != "")
        {
            local_datasave("adm", "pc2");
            local_datasave("adc1", "pcm");
            BitmapImage image = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Hidden;
            return;
        }
        // Full case: the visible order AdImage, clad, clad2 maps to the tags pc1, pc2, pcm under
        // adm, adc1, adc2.
        if (s1 != "" && s3 != "" && d6 != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pc2");
            local_datasave("adc2", "pcm");
            BitmapImage image = new BitmapImage(new Uri(s1, UriKind.RelativeOrAbsolute));
            AdImage.Source = image;
            BitmapImage image2 = new BitmapImage(new Uri(s3, UriKind.RelativeOrAbsolute));
            clad.Source = image2;
            BitmapImage image3 = new BitmapImage(new Uri(d6, UriKind.RelativeOrAbsolute));
            clad2.Source = image3;
            AdImage.Visibility = System.Windows.Visibility.Visible;
            clad.Visibility = System.Windows.Visibility.Visible;
            clad2.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
