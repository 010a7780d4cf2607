/*
 * Keeps an inventory of cabinets, drawers and items as nested MAUI layouts and saves each item as
 * one Vsebina row through database. btnDodajPredalnike_Clicked builds the layouts from prompts and
 * saves rows, while btnOsvezi_Clicked rebuilds the same layouts from saved rows. Both builders add
 * one HashObjektov entry per item to Hasheki, holding the GetHashCode strings of every container
 * on the path from the page down to the item's button, Label and CheckBox. SlikaClicked and
 * UrejanjeElementov later find an item's controls by walking PrikazVsehPredalnikov and matching
 * those strings level by level, then change the shown amount, the check mark and the saved row
 * together. PripravaSeznama lists items whose current amount differs from the full one, and
 * ObkljukajVseKljukice puts every item back to full. Most buttons also raise a stored press
 * counter, and PreveriVeljavnost closes the app once that counter passes 50 or a stored end date
 * has gone by.
 */
namespace Predalnik;

public partial class MainPage : ContentPage
{
    //Zastavice
    SQLiteDatabase database;
    /// <summary>
    /// Numbers of the cabinet, drawer and item being built, each starting at 1. The add and refresh
    /// loops advance them, btnOsvezi_Clicked leaves predalnik one past the last cabinet it rebuilt,
    /// and btnOdsPred_Clicked resets all three, so the next cabinet added takes the next free
    /// number.
    /// </summary>
    int predalnik = 1, predal = 1, artikel = 1;
    /// <summary>
    /// Path of the photo for the item being entered; TakePhoto sets it when a photo is copied, and
    /// btnDodajPredalnike_Clicked clears it before each capture.
    /// </summary>
    string potIzdelaneSlike = "";
    //SEZNAMI
    public List<HashObjektov> Hasheki = new List<HashObjektov>();

    public MainPage()
	{
        InitializeComponent();
        database = new SQLiteDatabase();
        // PreveriVeljavnost is async void and is not awaited, so the constructor goes on as soon
        // as that check reaches its first await.
        PreveriVeljavnost();
        // The screen is rebuilt from saved rows only when the database file already exists, so a
        // first start shows an empty page.
        if (File.Exists(Constants.DatabasePath))
        {
            try
            {
                btnOsvezi_Clicked(null, null);
            }
            catch
            {

            }
        }
    }
    private async void btnOdsPred_Clicked(object sender, EventArgs e)
    {
        DodajPritisk();
        // odgovor stays false if the alert throws, so in that case nothing is deleted.
        bool odgovor = false;
        try
        {
            odgovor = await DisplayAlert("Opozorilo!", "Res želiš izbrisati vse predalnike?", "Da", "Ne");
        }
        catch
        {

        }
        if (odgovor)//Izbris baze
        {
            // Every saved row is fetched and then deleted one at a time, each delete awaited
            // before the next.
            var izbris = await database.GetItemsAsync();

            foreach (var x in izbris)
            {
                await database.DeleteItemAsync(x);
            }
            // The list is emptied and replaced, and the counters go back to 1, so the next cabinet
            // is numbered 1, matching the now empty table and the cleared screen.
            Hasheki.Clear();//Izpraznjenje hasha
            Hasheki = new List<HashObjektov>();
            predalnik = 1;
            predal = 1;
            artikel = 1;
            potIzdelaneSlike = "";
            PrikazVsehPredalnikov.Children.Clear();
            await DisplayAlert("Opozorilo", "Obvestno vnesi nov predal!", "V redu");
        }
    }
    private async void DodajElement(object kdo)
    {
    }
    /// <summary>
    /// Handles a tap on an item's image: finds the Hasheki entry whose HashSlike matches the tapped
    /// button, then walks down from PrikazVsehPredalnikov matching HashE1, E3, E4, E6 and E7 in
    /// turn to reach the item's unit. There it asks how many pieces were taken, lowers the Label by
    /// that amount, updates the Hasheki entry and the saved row, and unchecks the CheckBox. An
    /// amount that would go below zero is refused with an alert and nothing changes.
    /// </summary>
    private async void SlikaClicked(object kdo)//Dobi hash ob kliku in nato poišče sliko ter spremeni število na naslednje
    {
        var dejanje = kdo as ImageButton;
        var dejanje1 = dejanje.GetHashCode();
        string hashSlike = "";
        string hashE1 = "";
        string hashE3 = "";
        string hashE4 = "";
        string hashE6 = "";
        string hashE7 = "";
        string hashE8 = "";
        string ImeArtikla = "";
        // If several entries match, the last one wins; with no match every hash stays empty, and
        // since a GetHashCode string is never empty, no container below matches and nothing
        // happens.
        foreach(var vrni in Hasheki)
        {
            if (vrni.HashSlike == dejanje1.ToString())
            {
                hashSlike = vrni.HashSlike;
                hashE1 = vrni.HashE1;
                hashE3 = vrni.HashE3;
                hashE4 = vrni.HashE4;
                hashE6 = vrni.HashE6;
                hashE7 = vrni.HashE7;
                hashE8 = vrni.HashE8;
                ImeArtikla = vrni.ImeArtikla;
            }
        }
        // predalnikSt, predalStevilka and artikelStevilka count sibling positions from 1 during
        // the walk. Both builders add children in number order, so on a match these equal the
        // StPredalnika, StPredala and StArtikla of the item's row. Example: the third item of
        // drawer 2 in the first cabinet is reached with 1, 2 and 3.
        var predalnikSt = 1;
        foreach (var predalnik in PrikazVsehPredalnikov)
        {
            // Each child is matched by comparing its GetHashCode string with the one recorded in
            // Hasheki when the item was built.
            var p = predalnik as Element;
            int ujemanje = p.GetHashCode();
            if(ujemanje.ToString() == hashE1)
            {
                var predalnikMeja = p as Border;
                // The Border's Content is the container recorded as HashE2; its children are the
                // cabinet title Label and the drawer list recorded as HashE3.
                var predalnikVertikalni = predalnikMeja.Content as VerticalStackLayout;
                foreach(var predal in predalnikVertikalni)
                {
                    var p1 = predal as Element;
                    ujemanje = p1.GetHashCode();
                    if(ujemanje.ToString() == hashE3)
                    {
                        var predalVertikalni = p1 as VerticalStackLayout;
                        var predalStevilka = 1;
                        foreach (var predal1 in predalVertikalni)
                        {
                            var p2 = predal1 as Element;
                            ujemanje = p2.GetHashCode();
                            if (ujemanje.ToString() == hashE4)
                            {
                                var predalMeja = p2 as Border;
                                // This Content is glavniVSL, recorded as HashE5; its children are
                                // the drawer heading row and the FlexLayout, HashE6, that holds
                                // the item units.
                                var predalVeznik = predalMeja.Content as VerticalStackLayout;
                                foreach(var predal2 in predalVeznik)
                                {
                                    var p3 = predal2 as Element;
                                    ujemanje = p3.GetHashCode();
                                    if(ujemanje.ToString() == hashE6)
                                    {
                                        var p4 = p3 as FlexLayout;
                                        var artikelStevilka = 1;
                                        foreach(var artikel in p4)
                                        {
                                            // Each FlexLayout child is an item unit whose children
                                            // are, in order, the ImageButton and the
                                            // Label-and-CheckBox row; that order lets the prompt
                                            // below set odstej before the row is reached.
                                            var p7 = artikel as VerticalStackLayout;
                                            ujemanje = p7.GetHashCode();
                                            if(ujemanje.ToString() == hashE7)
                                            {
                                                // Stays 0 if the prompt is cancelled or its text is
                                                // not a number, because int.Parse throws and the
                                                // empty catch keeps the old value; the amount is
                                                // then written back unchanged.
                                                int odstej = 0;
                                                //POVEČAVA INDEKSE
                                                foreach (var cel in p7)
                                                {
                                                    var cele = cel as Element;
                                                    try
                                                    {
                                                        // For a unit child that is not an ImageButton the
                                                        // cast gives null, GetHashCode throws, and the empty
                                                        // catch moves on; the HorizontalStackLayout check
                                                        // below picks out the row the same way.
                                                        var p8 = cele as ImageButton;
                                                        ujemanje = p8.GetHashCode();
                                                        if (ujemanje.ToString() == hashSlike)
                                                        {
                                                            try
                                                            {
                                                                // The prompt uses the item name as its title, allows
                                                                // at most two characters on a numeric keyboard and
                                                                // starts with 1 filled in.
                                                                odstej = int.Parse(await DisplayPromptAsync(ImeArtikla, "Število elementov, ki ste jih vzeli?", "OK", "Cancel", null, 2, Keyboard.Numeric, "1"));
                                                            }
                                                            catch
                                                            {

                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {

                                                    }
                                                    try
                                                    {
                                                        var p8 = cele as HorizontalStackLayout;
                                                        ujemanje = p8.GetHashCode();
                                                        if (ujemanje.ToString() == hashE8)
                                                        {
                                                            bool optimizacijaOdsteja = false;
                                                            foreach (var cel2 in p8)
                                                            {
                                                                var cele2 = cel2 as Element;
                                                                try
                                                                {
                                                                    var p9 = cele2 as Label;
                                                                    // Parsing also picks out the Label: for the CheckBox
                                                                    // the cast gives null, reading Text throws, and the
                                                                    // catch skips the subtraction.
                                                                    int rezultat = Int32.Parse(p9.Text);
                                                                    // Example: a Label showing 5 with odstej 2 gives 3,
                                                                    // which is shown and saved; odstej 7 gives -2, so
                                                                    // only the alert shows and the Label, entry and row
                                                                    // stay as they were.
                                                                    rezultat = rezultat - odstej;
                                                                    if (rezultat >= 0)
                                                                    {
                                                                        p9.Text = rezultat.ToString();
                                                                        // Only a non-zero amount arms the uncheck below, so
                                                                        // taking 0 pieces leaves the check mark as it was.
                                                                        optimizacijaOdsteja = odstej != 0;
                                                                        foreach (var shrani in Hasheki)
                                                                        {
                                                                            // The Label is tied to its Hasheki entry through
                                                                            // HashVrednosti; the saved row is rewritten only
                                                                            // inside this match.
                                                                            ujemanje = p9.GetHashCode();
                                                                            if (ujemanje.ToString() == shrani.HashVrednosti)
                                                                            {
                                                                                shrani.TrenutnaKolicina = rezultat.ToString();
                                                                                // All rows are read again, and the one whose three
                                                                                // position numbers equal this walk's counters is the
                                                                                // one rewritten.
                                                                                var pobiranje = await database.GetItemsAsync();
                                                                                foreach(var pobiraj in pobiranje)
                                                                                {
                                                                                    if(pobiraj.StPredalnika == predalnikSt.ToString() && pobiraj.StPredala == predalStevilka.ToString() && pobiraj.StArtikla == artikelStevilka.ToString())
                                                                                    {
                                                                                        // A new Vsebina copies every field of the matching
                                                                                        // row, ID included, and carries the new current
                                                                                        // amount; KolicinaArtikla, the full amount, stays as
                                                                                        // it was.
                                                                                        Vsebina vs = new Vsebina();
                                                                                        vs.ID = pobiraj.ID;
                                                                                        vs.StPredalnika = pobiraj.StPredalnika;
                                                                                        vs.StPredala = pobiraj.StPredala;
                                                                                        vs.TrenutnaKolicinaArtikla = rezultat.ToString();
                                                                                        vs.StArtikla = pobiraj.StArtikla;
                                                                                        vs.ImeArtikla = pobiraj.ImeArtikla;
                                                                                        vs.KolicinaArtikla = pobiraj.KolicinaArtikla;
                                                                                        vs.PotSlikeArtikla = pobiraj.PotSlikeArtikla;
                                                                                        vs.ImePredalnika = pobiraj.ImePredalnika;
                                                                                        await database.SaveItemAsync(vs);
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        await DisplayAlert("Opozorilo!", "Na voljo je premalo elementov!", "V redu");
                                                                    }
                                                                }
                                                                catch
                                                                {

                                                                }
                                                                // The Label comes before the CheckBox in stInKlj, so
                                                                // by the time the CheckBox is reached the flag is
                                                                // already set when pieces were taken. Unchecking it
                                                                // marks the item as short for the shopping list.
                                                                if (optimizacijaOdsteja)//Kljukica se odznači šele ko odšteje vsaj enkrat, tako kljukica odobri dejanje
                                                                {
                                                                    try
                                                                    {
                                                                        var prt = cele2 as CheckBox;
                                                                        // Unchecking raises CheckedChanged, but
                                                                        // KljukicaSpremenjena acts only when a box becomes
                                                                        // checked, so nothing further runs.
                                                                        prt.IsChecked = false;
                                                                    }
                                                                    catch
                                                                    {

                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {

                                                    }
                                                }
                                            }
                                            // Incremented for every flex child, matched or not, so
                                            // the number stays equal to the child's position.
                                            artikelStevilka++;
                                        }
                                    }
                                }
                            }
                            // Incremented for every drawer Border in the list, matched or not, so
                            // it stays equal to the drawer's position.
                            predalStevilka++;
                        }
                    }
                }
            }
            // Incremented for every top-level child, so it equals the cabinet's position on
            // screen.
            predalnikSt++;
        }
    }
    /// <summary>
    /// Runs when an item's CheckBox changes and acts only when it becomes checked. The item
    /// CheckBoxes are disabled for the user, so the change comes from code, such as
    /// UrejanjeElementov checking a box that was unchecked.
    /// </summary>
    private async void KljukicaSpremenjena(object kdo)
    {
        if ((kdo as CheckBox).IsChecked)
        {
            string hashSlike = "";
            string hashVred = "";
            string hashKlju = "";
            string hashMejePredalnika = "";
            string hashVertikalnegaPredala = "";
            string hashMejePredala = "";
            string hashFlexa = "";
            string hashEnote = "";
            string hashStInKlj = "";
            string hashKolicinaArtikla = "";
            // The entry is found by the CheckBox's own hash string; if none matches, every
            // argument stays empty and UrejanjeElementov finds no container.
            foreach (var pojdi in Hasheki)
            {
                if (pojdi.HashKljukice == kdo.GetHashCode().ToString())
                {
                    hashSlike = pojdi.HashSlike;
                    hashVred = pojdi.HashVrednosti;
                    hashKlju = pojdi.HashKljukice;
                    hashMejePredalnika = pojdi.HashE1;
                    // UrejanjeElementov takes the cabinet border, inner drawer list, drawer border,
                    // flex, item unit and row, which are HashE1, E3, E4, E6, E7 and E8. HashE2 and
                    // HashE5 are skipped because their containers are reached through Content.
                    hashVertikalnegaPredala = pojdi.HashE3;
                    hashMejePredala = pojdi.HashE4;
                    hashFlexa = pojdi.HashE6;
                    hashEnote = pojdi.HashE7;
                    hashStInKlj = pojdi.HashE8;
                    // The full amount, not the current one, is passed on, so the Label is set back
                    // to full.
                    hashKolicinaArtikla = pojdi.KolicinaArtikla;
                }
            }
            UrejanjeElementov(hashSlike, hashVred, hashKlju, hashMejePredalnika, hashVertikalnegaPredala, hashMejePredala, hashFlexa, hashEnote, hashStInKlj, hashKolicinaArtikla);
        }
    }
    /// <summary>
    /// Finds one item row by walking the same hash chain as SlikaClicked. It sets the Label to
    /// kolicinaArtikla and the CheckBox to checked. hashSlike and hashKljukice are not read.
    /// </summary>
    public void UrejanjeElementov(string hashSlike, string hashVrednosti, string hashKljukice, string hashMejePredalnika, string hashVertikalnegaPredala, string hashMejePredala, string hashFlexa, string hashEnote, string hashStInKlj, string kolicinaArtikla)
    {
        foreach (var predalnik in PrikazVsehPredalnikov)
        {
            var p = predalnik as Element;
            // Only the Border whose hash equals hashMejePredalnika is entered; other cabinets are
            // passed over without a cast.
            if (p.GetHashCode().ToString() == hashMejePredalnika)
            {
                var p1 = p as Border;
                var p2 = p1.Content as VerticalStackLayout;
                foreach (var predal in p2)
                {
                    var p3 = predal as Element;
                    if(p3.GetHashCode().ToString() == hashVertikalnegaPredala)
                    {
                        var p4 = p3 as VerticalStackLayout;
                        foreach (var predal1 in p4)
                        {
                            var p5 = predal1 as Element;
                            if (p5.GetHashCode().ToString() == hashMejePredala)
                            {
                                var p6 = p5 as Border;
                                var p7 = p6.Content as VerticalStackLayout;
                                foreach (var predal2 in p7)
                                {
                                    var p8 = predal2 as Element;
                                    if (p8.GetHashCode().ToString() == hashFlexa)
                                    {
                                        var p9 = p8 as FlexLayout;
                                        foreach (var artikel in p9)
                                        {
                                            var p10 = artikel as Element;
                                            var p11 = p10 as VerticalStackLayout;
                                            if (p11.GetHashCode().ToString() == hashEnote)
                                            {
                                                foreach (var cel in p11)
                                                {
                                                    var cele = cel as Element;
                                                    try
                                                    {
                                                        // For the ImageButton the cast gives null and
                                                        // GetHashCode throws, so the empty catch skips to
                                                        // the next child of the unit.
                                                        var p12 = cele as HorizontalStackLayout;
                                                        if (p12.GetHashCode().ToString() == hashStInKlj)
                                                        {
                                                            foreach (var cel2 in p12)
                                                            {
                                                                var cele2 = cel2 as Element;
                                                                // Within the row the Label passes the Label branch
                                                                // and throws in the CheckBox branch, and the
                                                                // CheckBox does the reverse, so each control gets
                                                                // only its own change.
                                                                try
                                                                {
                                                                    (cele2 as Label).Text = kolicinaArtikla;
                                                                    // The Hasheki entry is found by HashVrednosti, the
                                                                    // Label's hash, so only that item's TrenutnaKolicina
                                                                    // is reset; the saved row is not written here, and
                                                                    // ObkljukajVseKljukice rewrites the rows itself.
                                                                    foreach(var ids in Hasheki)
                                                                    {
                                                                        if(ids.HashVrednosti == hashVrednosti)
                                                                        {
                                                                            ids.TrenutnaKolicina = kolicinaArtikla;
                                                                        }
                                                                    }
                                                                }
                                                                catch
                                                                {

                                                                }
                                                                // Checking a box that was unchecked raises
                                                                // CheckedChanged, which calls KljukicaSpremenjena
                                                                // and so this method again for the same row.
                                                                try
                                                                {
                                                                    (cele2 as CheckBox).IsChecked = true;
                                                                }
                                                                catch
                                                                {

                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    private async void OdstraniElement()
    {
    }
    private async void Image_Focused(object sender, FocusEventArgs e)
    {
        // Shows an alert each time the image receives focus.
        await DisplayAlert("Obvestilo", "Pritisk na sliko, 'fokusirana'", "V redu");
    }
    /// <summary>
    /// Builds new cabinets one prompt at a time. Each item is saved to the database as soon as it
    /// is entered, so cancelling part way leaves the items already entered in the database. The
    /// cabinet is added to the screen when it is complete; an entry ended after some of its items
    /// were saved rebuilds the screen from the database, so they show and the next cabinet takes
    /// the next number.
    /// </summary>
    private async void btnDodajPredalnike_Clicked(object sender, EventArgs e)
    {
        DodajPritisk();
        int stPredalnikov = 0;
        // vsiArtikli and the Predalnik, Predal and Artikel lists are filled but not read.
        int vsiArtikli = 1;
        // A cancelled or non-numeric count makes int.Parse throw, and the method ends before
        // anything is built or saved.
        try
        {
            stPredalnikov = int.Parse(await DisplayPromptAsync("Vnos", "Število predalnikov?", "OK", "Cancel", null, 2, Keyboard.Numeric, "1"));
        }
        catch
        {
            return;
        }
        // Zero cabinets means nothing to build.
        if (stPredalnikov == 0)
        {
            return;
        }
        List<Predalnik> Pred = new List<Predalnik>();
        // prviPredalnik fixes the starting number so the outer loop adds exactly stPredalnikov
        // cabinets. Example: with predalnik at 3 and 2 requested, cabinets 3 and 4 are built and
        // the loop stops when predalnik reaches 5.
        int prviPredalnik = predalnik;
        do
        {
            //Predalnik-------------------
            var mejaPredalnika = new Border
            {
                StrokeThickness = 5,
                Margin = 5,
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
                {
                    CornerRadius = new Microsoft.Maui.CornerRadius(10, 10, 10, 10)
                }
            };
            string delnoImePredalnika = "Predalnik št. ";
            var imePredalnika = new Label();
            string ImeP = "";
            // A cancelled name prompt gives null, which string concatenation treats as empty, so
            // the title then holds only the number.
            try
            {
                ImeP = await DisplayPromptAsync("Vnos", "Ime predalnika?", "OK", "Cancel", null, -1, null, "");
            }
            catch
            {

            }
            // Example: cabinet 2 named A is titled with its number, two spaces and then A.
            imePredalnika.Text = delnoImePredalnika + predalnik.ToString()+"  "+ImeP;
            imePredalnika.Margin = 3;
            var vertikalniPredalnik = new VerticalStackLayout();
            //Predal----------------------
            var vertikalniPredal = new VerticalStackLayout();
            // Drawer numbering restarts at 1 in every cabinet, and artikel restarts the same way
            // in every drawer.
            predal = 1;
            int stPredalov = 0;
            try
            {
                stPredalov = int.Parse(await DisplayPromptAsync("Vnos", "Število predalov v predalniku št. " + predalnik.ToString()+" "+ImeP+"?", "OK", "Cancel", null, 2, Keyboard.Numeric, "1"));
            }
            catch
            {
                // A failed drawer count leaves the cabinet loop; cabinets finished earlier in this
                // run are already on screen and saved.
                break;
            }
            // Zero drawers ends the method at once; cabinets finished earlier in this run are
            // already on screen and saved.
            if (stPredalov == 0)
            {
                return;
            }

            List<Predal> Pr = new List<Predal>();
            do
            {
                //zavitek predala
                var mejaPredala = new Border()
                {
                    StrokeThickness = 2,
                    Margin = 3,
                    StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
                    {
                        CornerRadius = new Microsoft.Maui.CornerRadius(5, 5, 5, 5)
                    }
                };
                artikel = 1;
                int stArtiklov = 0;
                try
                {
                    stArtiklov = int.Parse(await DisplayPromptAsync("Vnos", "Število artiklov v predalniku št. " + predalnik.ToString()+" "+ImeP+" in predalu št. " + predal.ToString()+"?", "OK", "Cancel", null, 2, Keyboard.Numeric, "1"));
                }
                catch
                {
                    btnOsvezi_Clicked(null, null);
                    return;
                }
                if (stArtiklov == 0)
                {
                    btnOsvezi_Clicked(null, null);
                    return;
                }

                List<Artikel> Ar = new List<Artikel>();
                var imePredala = "Predal št. ";
                // Each drawer's glavniVSL holds a heading row with the drawer number, followed by
                // the FlexLayout of item units, which is added after the item loop.
                var glavniVSL = new VerticalStackLayout();
                var pogledPredalaHSL = new HorizontalStackLayout();
                var flex = new FlexLayout
                {
                    Wrap = Microsoft.Maui.Layouts.FlexWrap.Wrap,
                    AlignItems = Microsoft.Maui.Layouts.FlexAlignItems.Start,
                };
                var evo1 = new Label();
                evo1.Text = imePredala+ predal.ToString();
                evo1.Margin = 3;
                pogledPredalaHSL.Children.Add(evo1);
                glavniVSL.Children.Add(pogledPredalaHSL);
                do
                {
                    var stElementov = "";
                    try
                    {
                        stElementov = await DisplayPromptAsync("Vnos", "Število elementov v predalniku št. " + predalnik.ToString()+" "+ImeP+", v predalu št. " + predal.ToString() + " in artiklu št. " + artikel.ToString() + "?", "OK", "Cancel", null, 2, Keyboard.Numeric, "1");
                    }
                    catch
                    {
                        return;
                    }
                    // Cancelling this prompt gives null and ends the entry as an empty field does;
                    // int.Parse is never used on this value.
                    if (string.IsNullOrEmpty(stElementov))
                    {
                        btnOsvezi_Clicked(null, null);
                        return;
                    }
                    var imeArtiklov = "";
                    try
                    {
                        imeArtiklov = await DisplayPromptAsync("Vnos", "Ime artikla?", "OK", "Cancel", null, -1, null, "");
                    }
                    catch
                    {
                        return;
                    }
                    if (string.IsNullOrEmpty(imeArtiklov))
                    {
                        btnOsvezi_Clicked(null, null);
                        return;
                    }
                    // One unit per item: the ImageButton on top, then a row with the amount Label
                    // before the CheckBox. SlikaClicked and UrejanjeElementov rely on this order.
                    var Enota = new VerticalStackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center
                    };
                    var stInKlj = new HorizontalStackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center
                    };
                    var stevilo = new Label
                    {
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 0, 10, 0)
                    };
                    // The prompt text is shown and saved unparsed as both the full and the current
                    // amount, so a new item starts complete and stays off the shopping list.
                    stevilo.Text = stElementov;
                    var slika = new ImageButton
                    {
                        WidthRequest = 100,
                        HeightRequest = 100,
                    };
                    // The handlers pass the sender because the controls are later found by
                    // comparing its hash with the entry recorded below.
                    slika.Clicked += (a, c) => { SlikaClicked(a); };
                    var kljukica = new CheckBox()
                    {
                        VerticalOptions = LayoutOptions.Center,
                        IsChecked = true,
                    };
                    kljukica.CheckedChanged += (s, c) => { KljukicaSpremenjena(s); };
                    // Disabled so the user cannot toggle it; only SlikaClicked and
                    // UrejanjeElementov change it.
                    kljukica.IsEnabled = false;
                    potIzdelaneSlike = "";
                    try
                    {
                        // TakePhoto also writes potIzdelaneSlike. When capture is not supported, is
                        // cancelled or fails before a file is made, the path stays "", so the item
                        // is stored with an empty image path.
                        potIzdelaneSlike = await TakePhoto();
                        slika.Source = ImageSource.FromFile(potIzdelaneSlike);
                    }
                    catch (Exception ex)
                    {
                        // The alert is not awaited, so entry goes on while it shows, and the item
                        // is still saved.
                        DisplayAlert("Opozorilo!", "Napaka: " + ex.Message, "V redu");
                    }
                    // The row is keyed by the three position numbers as strings; SlikaClicked and
                    // btnOsvezi_Clicked find rows by these same numbers.
                    Vsebina vs = new Vsebina();
                    vs.StPredalnika = predalnik.ToString();
                    vs.StPredala = predal.ToString();
                    vs.TrenutnaKolicinaArtikla = stElementov;
                    vs.StArtikla = artikel.ToString();
                    vs.ImeArtikla = imeArtiklov;
                    vs.KolicinaArtikla = stElementov;
                    vs.PotSlikeArtikla = potIzdelaneSlike;
                    vs.ImePredalnika = ImeP;
                    // Saved before the unit is added to the screen, so an entry ended later still
                    // leaves this item in the table.
                    await database.SaveItemAsync(vs);
                    // Records the hash string of every container from the cabinet Border down to
                    // the amount row, plus the ImageButton, Label and CheckBox, so the later
                    // handlers can find this item's controls again.
                    var hi = new HashObjektov();
                    hi.HashSlike = slika.GetHashCode().ToString();
                    hi.HashVrednosti = stevilo.GetHashCode().ToString();
                    hi.HashKljukice = kljukica.GetHashCode().ToString();
                    hi.HashE1 = mejaPredalnika.GetHashCode().ToString();
                    hi.HashE2 = vertikalniPredalnik.GetHashCode().ToString();
                    hi.HashE3 = vertikalniPredal.GetHashCode().ToString();
                    hi.HashE4 = mejaPredala.GetHashCode().ToString();
                    hi.HashE5 = glavniVSL.GetHashCode().ToString();
                    hi.HashE6 = flex.GetHashCode().ToString();
                    hi.HashE7 = Enota.GetHashCode().ToString();
                    hi.HashE8 = stInKlj.GetHashCode().ToString();
                    hi.KolicinaArtikla = stElementov;
                    hi.ImeArtikla = imeArtiklov;
                    hi.TrenutnaKolicina = stElementov;
                    Hasheki.Add(hi);
                    

                    stInKlj.Children.Add(stevilo);
                    stInKlj.Children.Add(kljukica);

                    Enota.Children.Add(slika);
                    Enota.Children.Add(stInKlj);

                    flex.Children.Add(Enota);

                    var k1 = new Artikel();//k1-velikost posameznega
                    k1.StevilkaArtikla = (artikel + 5).ToString();
                    k1.HashArtikla = "1";
                    Ar.Add(k1);

                    artikel++;
                    vsiArtikli++;
                } while (artikel < stArtiklov + 1);
                // A drawer goes into the drawer list only after all its items have been entered.
                glavniVSL.Children.Add(flex);
                mejaPredala.Content = glavniVSL;
                vertikalniPredal.Children.Add(mejaPredala);
                var pr1 = new Predal();//pr1-velikost posameznega
                pr1.StevilkaPredala = predal.ToString();
                pr1.HashPredala = "1";
                Pr.Add(pr1);
                predal++;
            } while (predal < stPredalov + 1);
            // The cabinet is added to PrikazVsehPredalnikov last and in number order, which keeps
            // its screen position equal to its number for SlikaClicked's counters.
            vertikalniPredalnik.Children.Add(imePredalnika);
            vertikalniPredalnik.Children.Add(vertikalniPredal);
            mejaPredalnika.Content = vertikalniPredalnik;
            PrikazVsehPredalnikov.Children.Add(mejaPredalnika);
            var pred1 = new Predalnik();//pred1-trenutni predalnik
            pred1.StevilkaPredalnika = predalnik.ToString();
            pred1.HashPredalnika = mejaPredalnika.GetHashCode().ToString();
            pred1.Predali = Pr;
            Pred.Add(pred1);
            predalnik++;
        } while (predalnik < prviPredalnik + stPredalnikov);
    }
    public async Task<string> TakePhoto()
    {
        // Stays empty when capture is not supported or no photo comes back, so the caller gets an
        // empty path in those cases.
        string localFilePath = "";
        if (MediaPicker.Default.IsCaptureSupported)
        {
            FileResult photo = await MediaPicker.Default.CapturePhotoAsync();

            if (photo != null)
            {
                // The photo is copied into the app data folder under its own file name, and that
                // path is what gets saved with the item.
                localFilePath = Path.Combine(FileSystem.AppDataDirectory, photo.FileName);
                // Sets the field as well as returning the path, so both hold the same value.
                potIzdelaneSlike = localFilePath;
                using Stream sourceStream = await photo.OpenReadAsync();
                using FileStream localFileStream = File.OpenWrite(localFilePath);

                // Both streams are disposed at the end of this block, so the copy is complete and
                // closed before the path is returned.
                await sourceStream.CopyToAsync(localFileStream);
            }
        }
        return localFilePath;
    }
    private async void btnSeznam_Clicked(object sender, EventArgs e)
    {
        DodajPritisk();
        // Awaited so the list is fully built before the view scrolls to the end of Pogled2.
        await PripravaSeznama();
        await Pogled.ScrollToAsync(Pogled2, ScrollToPosition.End, true);
    }
    /// <summary>
    /// Rebuilds NakupovalniSeznam: a bold heading followed by one FlexLayout holding a row for each
    /// saved item whose current amount differs from its full amount.
    /// </summary>
    public async Task PripravaSeznama()
    {
        NakupovalniSeznam.Clear();
        var manj = new Label
        {
            Text = "MANJKAJOČI ARTIKLI:",
            FontAttributes = FontAttributes.Bold,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            Margin = 5
        };
        NakupovalniSeznam.Children.Add(manj);
        var Flex = new FlexLayout
        {
            Wrap = Microsoft.Maui.Layouts.FlexWrap.Wrap,
            HorizontalOptions = LayoutOptions.CenterAndExpand
        };
        var ArtikliVDb = await database.GetItemsAsync();
        foreach (var x in ArtikliVDb)
        {
            // An empty or non-numeric amount throws here, and neither this method nor
            // btnSeznam_Clicked catches the exception.
            int trenutna = Int32.Parse(x.TrenutnaKolicinaArtikla);
            int potrebna = Int32.Parse(x.KolicinaArtikla);
            // Example: full 10 and current 4 give the row name: 6 followed by the cabinet name in
            // brackets; an item at its full amount gets no row.
            if (trenutna != potrebna)
            {
                int razlika = potrebna - trenutna;
                string imeArtikla = x.ImeArtikla + ": " + razlika.ToString() + " ("+x.ImePredalnika+")";
                // List CheckBoxes start unchecked and stay enabled; each change recomputes whether
                // the clear button may be used.
                var kljukica = new CheckBox()
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                kljukica.CheckedChanged += (sender, e) => { PreveriSeznam(sender); };
                var hsl = new HorizontalStackLayout
                {
                    VerticalOptions = LayoutOptions.Center
                };
                var imenoArtikla = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 10, 0)
                };
                imenoArtikla.Text = imeArtikla;
                hsl.Children.Add(kljukica);
                hsl.Children.Add(imenoArtikla);
                Flex.Children.Add(hsl);
            }
        }
        NakupovalniSeznam.Children.Add(Flex);
    }
    private void btnOdstraniSeznam_Clicked(object sender, EventArgs e)
    {
        DodajPritisk();
        // Clears the list, then puts every item back to full on screen and in the table.
        NakupovalniSeznam.Children.Clear();
        ObkljukajVseKljukice();
    }
    /// <summary>
    /// Enables btnOdstraniSeznam only while every CheckBox in the shopping list is checked.
    /// Example: three rows with two checked leave it disabled; checking the third enables it.
    /// </summary>
    private void PreveriSeznam(object send)
    {
        bool dostop = true;
        foreach(var evo in NakupovalniSeznam)
        {
            var kvo = evo as Element;
            try
            {
                // The heading Label is not a FlexLayout, so the cast gives null, the foreach
                // throws and the catch skips it; inside each row the Label is skipped the same
                // way.
                foreach(var h0 in kvo as FlexLayout)
                {
                    try
                    {
                        foreach(var h1 in h0 as HorizontalStackLayout)
                        {
                            var h2 = h1 as Element;
                            try
                            {
                                if(!(h2 as CheckBox).IsChecked)
                                {
                                    dostop = false;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
        }
        if(dostop)
        {
            btnOdstraniSeznam.IsEnabled = true;
        }
        else
        {
            btnOdstraniSeznam.IsEnabled = false;
        }
    }
    /// <summary>
    /// Puts every item back to its full amount: each Hasheki entry goes through UrejanjeElementov,
    /// which sets the Label and checks the box, and then every saved row gets
    /// TrenutnaKolicinaArtikla set to KolicinaArtikla. The clear button is disabled at the end, as
    /// the list it served has been emptied.
    /// </summary>
    private async void ObkljukajVseKljukice()
    {
        foreach (var id in Hasheki)
        {
            var hashSlike = id.HashSlike;
            var hashVred = id.HashVrednosti;
            var hashKlju = id.HashKljukice;
            var hashMejePredalnika = id.HashE1;
            var hashVertikalnegaPredala = id.HashE3;
            var hashMejePredala = id.HashE4;
            var hashFlexa = id.HashE6;
            var hashEnote = id.HashE7;
            var hashStInKlj = id.HashE8;
            var hashKolicinaArtikla = id.KolicinaArtikla;
            UrejanjeElementov(hashSlike, hashVred, hashKlju, hashMejePredalnika, hashVertikalnegaPredala, hashMejePredala, hashFlexa, hashEnote, hashStInKlj, hashKolicinaArtikla);
        }
        var db = await database.GetItemsAsync();
        foreach (var evo in db)
        {
            evo.TrenutnaKolicinaArtikla = evo.KolicinaArtikla;
            await database.SaveItemAsync(evo);
        }
        btnOdstraniSeznam.IsEnabled = false;
    }
    private async void btnTestBaze_Clicked(object sender, EventArgs e)
    {
        // Shows each saved row in its own alert, one after another, with ID, the three position
        // numbers, name, full amount and current amount.
        var vrstice = await database.GetItemsAsync();
        foreach (var x in vrstice)
        {
            await DisplayAlert("Vse", x.ID.ToString() + " " + x.StPredalnika + " " + x.StPredala + " " + x.StArtikla + " " + x.ImeArtikla + " " + x.KolicinaArtikla +" "+ x.TrenutnaKolicinaArtikla, "V redu");
        }
    }
    private async void btnOsvezi_Clicked(object sender, EventArgs e)
    {
        // Without the database file there is nothing to rebuild, and the screen is left as it is.
        if(!File.Exists(Constants.DatabasePath))
        {
            return;
        }
        PrikazVsehPredalnikov.Children.Clear();//Izpraznjenje predalnikov
        // The old hash entries are dropped together with the controls they point at; new entries
        // are recorded for the rebuilt controls.
        Hasheki = new List<HashObjektov>();
        var pobiranje = await database.GetItemsAsync();
        // An empty table leaves the screen empty and the counters unchanged.
        if (pobiranje == null || pobiranje.Count == 0)
        {
            return;
        }
        // The number of cabinets is taken from the cabinet number of the last row returned.
        // Example: rows for cabinets 1, 1 and 2 in that order give 2, so cabinets 1 and 2 are
        // rebuilt.
        int velikostLasta = Int32.Parse(pobiranje.LastOrDefault().StPredalnika);
        var vsiArtikli = 1;
        // Rebuilding starts at cabinet 1; when done, predalnik is one past the last cabinet, so
        // the next cabinet added follows on.
        predalnik = 1;
        List<Predalnik> ListPredalniki = new List<Predalnik>();
        do
        {
            var meja = new Border
            {
                StrokeThickness = 5,
                Margin = 5,
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
                {
                    CornerRadius = new Microsoft.Maui.CornerRadius(10, 10, 10, 10)
                }
            };
            var imePredalnik = "Predalnik št. ";
            var imePred = new Label();
            imePred.Margin = 3;
            var vertikalniPredal = new VerticalStackLayout();
            var vertikalniPredalnik = new VerticalStackLayout();
            predal = 1;
            int velikostPredala = 0;
            // The drawer count is the StPredala of the last row of this cabinet, and the cabinet
            // title comes from that row too. Example: rows with drawers 1, 1 and 2 in that order
            // give 2 drawers.
            foreach (var r in pobiranje)
            {
                if (r.StPredalnika == predalnik.ToString())
                {
                    velikostPredala = Int32.Parse(r.StPredala);
                    imePred.Text = imePredalnik + predalnik.ToString()+" "+r.ImePredalnika;
                }
            }
            List<Predal> ListPredali = new List<Predal>();
            do
            {
                var meja1 = new Border
                {
                    StrokeThickness = 2,
                    Margin = 3,
                    StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
                    {
                        CornerRadius = new Microsoft.Maui.CornerRadius(5, 5, 5, 5)
                    }
                };
                artikel = 1;
                int velikostArtikla = 0;
                // A drawer's item count is the number of rows with this cabinet and drawer number.
                foreach (var r in pobiranje)
                {
                    if (r.StPredalnika == predalnik.ToString() && r.StPredala == predal.ToString())
                    {
                        velikostArtikla += 1;
                    }
                }
                List<Artikel> ListArtikli = new List<Artikel>();
                var imePred1 = "Predal št. ";
                var glavniVSL = new VerticalStackLayout();
                var pogledPredalaHSL = new HorizontalStackLayout();
                var flex = new FlexLayout
                {
                    Wrap = Microsoft.Maui.Layouts.FlexWrap.Wrap,
                    AlignItems = Microsoft.Maui.Layouts.FlexAlignItems.Start,
                };
                var evo1 = new Label();
                evo1.Text = imePred1 + predal.ToString();
                evo1.Margin = 3;
                pogledPredalaHSL.Children.Add(evo1);
                glavniVSL.Children.Add(pogledPredalaHSL);
                // A do-while always runs once, so a drawer with no rows still gets one unit with
                // empty text.
                do
                {
                    //Artikli
                    string velikostArtikli = "";//velikost
                    string imenoArtikli = "";//Ime Artikla
                    string trenutnaKolicina = "";
                    string slika = "";
                    bool kljukica = false;
                    // Finds the row for this position; if none matches, the strings stay empty and
                    // the box stays unchecked.
                    foreach (var r in pobiranje)
                    {
                        if (r.StPredalnika == predalnik.ToString() && r.StPredala == predal.ToString() && r.StArtikla == artikel.ToString())
                        {
                            velikostArtikli = r.KolicinaArtikla;
                            imenoArtikli = r.ImeArtikla;
                            trenutnaKolicina = r.TrenutnaKolicinaArtikla;
                            slika = r.PotSlikeArtikla;
                            // The box is checked only when the current amount equals the full
                            // amount, the same test PripravaSeznama uses to leave an item off the
                            // list.
                            if (r.TrenutnaKolicinaArtikla == r.KolicinaArtikla)
                            {
                                kljukica = true;
                            }
                        }
                    }
                    var Enota = new VerticalStackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center
                    };
                    var stInKlj = new HorizontalStackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center
                    };
                    var stevilo = new Label
                    {
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 0, 10, 0)
                    };
                    stevilo.Text = trenutnaKolicina;
                    var imageButton = new ImageButton
                    {
                        WidthRequest = 100,
                        HeightRequest = 100,
                    };
                    imageButton.Clicked += (s, c) => { SlikaClicked(s); };
                    var kljuka = new CheckBox()
                    {
                        VerticalOptions = LayoutOptions.Center,
                    };
                    if (kljukica)
                    {
                        kljuka.IsChecked = true;
                    }
                    else
                    {
                        kljuka.IsChecked = false;
                    }
                    // CheckedChanged is wired after IsChecked is set, so building the unit does
                    // not call KljukicaSpremenjena.
                    kljuka.CheckedChanged += (sender, e) => { KljukicaSpremenjena(sender); };
                    kljuka.IsEnabled = false;
                    try
                    {
                        imageButton.Source = ImageSource.FromFile(slika);
                    }
                    catch (Exception ex)
                    {
                        // The alert is not awaited, and building goes on with the next unit.
                        DisplayAlert("Opozorilo!", "Napaka: " + ex.Message, "V redu");
                    }
                    // Records the same hash chain as btnDodajPredalnike_Clicked, so SlikaClicked
                    // and UrejanjeElementov work the same on rebuilt items.
                    var hasheki = new HashObjektov();
                    hasheki.HashSlike = imageButton.GetHashCode().ToString();
                    hasheki.HashVrednosti = stevilo.GetHashCode().ToString();
                    hasheki.HashKljukice = kljuka.GetHashCode().ToString();
                    hasheki.HashE1 = meja.GetHashCode().ToString();
                    hasheki.HashE2 = vertikalniPredalnik.GetHashCode().ToString();
                    hasheki.HashE3 = vertikalniPredal.GetHashCode().ToString();
                    hasheki.HashE4 = meja1.GetHashCode().ToString();
                    hasheki.HashE5 = glavniVSL.GetHashCode().ToString();
                    hasheki.HashE6 = flex.GetHashCode().ToString();
                    hasheki.HashE7 = Enota.GetHashCode().ToString();
                    hasheki.HashE8 = stInKlj.GetHashCode().ToString();
                    hasheki.KolicinaArtikla = velikostArtikli;
                    hasheki.ImeArtikla = imenoArtikli;
                    hasheki.TrenutnaKolicina = velikostArtikli;
                    Hasheki.Add(hasheki);
                    stInKlj.Children.Add(stevilo);
                    stInKlj.Children.Add(kljuka);
                    Enota.Children.Add(imageButton);
                    Enota.Children.Add(stInKlj);
                    flex.Children.Add(Enota);
                    var artik = new Artikel();
                    artik.StevilkaArtikla = (artikel + 5).ToString();
                    artik.HashArtikla = "1";
                    ListArtikli.Add(artik);
                    artikel++;
                    vsiArtikli++;
                } while (artikel < velikostArtikla + 1);
                glavniVSL.Children.Add(flex);
                meja1.Content = glavniVSL;
                vertikalniPredal.Children.Add(meja1);
                var pr = new Predal();
                pr.StevilkaPredala = predal.ToString();
                pr.HashPredala = "1";
                ListPredali.Add(pr);

                predal++;
            } while (predal < velikostPredala + 1);
            vertikalniPredalnik.Children.Add(imePred);
            vertikalniPredalnik.Children.Add(vertikalniPredal);
            meja.Content = vertikalniPredalnik;
            // Cabinets are added in number order from 1, so screen position equals cabinet number
            // for SlikaClicked's counters.
            PrikazVsehPredalnikov.Children.Add(meja);
            var pred = new Predalnik();
            pred.StevilkaPredalnika = predalnik.ToString();
            pred.HashPredalnika = meja.GetHashCode().ToString();
            pred.Predali = ListPredali;
            ListPredalniki.Add(pred);
            predalnik++;
        } while (predalnik < velikostLasta + 1);
    }
    /// <summary>
    /// One cabinet as built by the add and refresh loops: its number, the hash of its Border and
    /// its drawers.
    /// </summary>
    public class Predalnik
    {
        public string StevilkaPredalnika { get; set; }
        public string HashPredalnika { get; set; }
        public List<Predal> Predali { get; set; }
    }
    /// <summary>
    /// One drawer's number; both builders set HashPredala to "1" and leave Artikli unset.
    /// </summary>
    public class Predal
    {
        public string StevilkaPredala { get; set; }
        public string HashPredala { get; set; }
        public List<Artikel> Artikli { get; set; }
    }
    /// <summary>
    /// One item; both builders set StevilkaArtikla to the item number plus 5 and HashArtikla to
    /// "1".
    /// </summary>
    public class Artikel
    {
        public string StevilkaArtikla { get; set; }
        public string HashArtikla { get; set; }
    }
    /// <summary>
    /// Hash strings of one item's controls and containers, recorded when the item is built, plus
    /// its name and amounts. HashSlike, HashVrednosti and HashKljukice belong to the ImageButton,
    /// amount Label and CheckBox; HashE1 to HashE8 run from the cabinet Border through its Content,
    /// the drawer list, the drawer Border, its Content, the FlexLayout and the item unit down to
    /// the Label-and-CheckBox row.
    /// </summary>
    public class HashObjektov
    {
        public string HashSlike { get; set; }
        public string HashVrednosti { get; set; }
        public string HashKljukice { get; set; }
        public string HashE1 { get; set; }
        public string HashE2 { get; set; }
        public string HashE3 { get; set; }
        public string HashE4 { get; set; }
        public string HashE5 { get; set; }
        public string HashE6 { get; set; }
        public string HashE7 { get; set; }
        public string HashE8 { get; set; }
        /// <summary>
        /// Full amount as typed; TrenutnaKolicina holds the current amount, which SlikaClicked
        /// lowers and UrejanjeElementov resets.
        /// </summary>
        public string KolicinaArtikla { get; set; }
        public string ImeArtikla { get; set; }
        public string TrenutnaKolicina { get; set; }
    }

    private void btnIzklop_Clicked(object sender, EventArgs e)
    {
        // Closes the app.
        Application.Current.Quit();
    }
    private async void btnShraniPritisk_Clicked(object sender, EventArgs e)
    {
        // Writes a press record with ID 0 and a count of 1 through ShraniPritisk.
        Pritiski stPritiskov = new Pritiski();
        stPritiskov.ID = 0;
        stPritiskov.StPritiskov = 1;
        await database.ShraniPritisk(stPritiskov);
    }
    /// <summary>
    /// Closes the app when today is past the stored end date or the stored press count is above 50.
    /// Both dates are short date strings parsed with the current culture. Example: an end date 30
    /// days ahead lets the app run through that day, and a count read back as 51 or more closes it.
    /// </summary>
    private async void PreveriVeljavnost()
    {
        string datum2 = "";
        try         //Izbije v primeru, ko mamo šele prvič
        {
            DateTime datumSeg = DateTime.Now;
            string datum1 = datumSeg.ToShortDateString();
            // Any exception in this block, whether from reading the date or count or from parsing
            // a date, sends control to the catch.
            datum2 = (await database.VrniDatum(1)).DatumKonec;
            if (!(DateTime.Parse(datum1) <= DateTime.Parse(datum2)))
            {
                Application.Current.Quit();
            }
            int stPritiskov = (await database.VrniPritiske(1)).StPritiskov;
            if (stPritiskov > 50)
            {
                Application.Current.Quit();
            }
        }
        catch//Izvrši se samo prvič ali ko je ugaslo
        {
            // Starts a new period: saves a press count of 1 and an end date 30 days from today as
            // a short date string.
            Pritiski stPritiskov = new Pritiski();
            stPritiskov.ID = 0;
            stPritiskov.StPritiskov = 1;
            await database.ShraniPritisk(stPritiskov);
            DateTime datumSeg = DateTime.Now;
            datumSeg = datumSeg.AddDays(30);
            string datum1 = datumSeg.ToShortDateString();
            Datumek ds = new Datumek();
            ds.ID = 0;
            ds.DatumKonec = datum1;
            await database.ShraniDatumKonca(ds);
        }
    }
    private async void btnPreberiPritisk_Clicked(object sender, EventArgs e)
    {
        string vrednost = "";
        // Reads press record 1 and shows its count in an alert.
        Pritiski stPritiskov = await database.VrniPritiske(1);
        vrednost = stPritiskov.StPritiskov.ToString();
        await DisplayAlert("rezultat", vrednost, "V redu");
    }
    /// <summary>
    /// Adds one to the stored press count and then runs PreveriVeljavnost, so the press that pushes
    /// the count above the limit closes the app. Callers do not await it, so the button's own work
    /// starts before the count is saved.
    /// </summary>
    private async void DodajPritisk()
    {
        try
        {
            // A failure reading or saving the count is ignored, and the check still runs.
            Pritiski pritiski = await database.VrniPritiske(1);
            pritiski.StPritiskov += 1;
            // The record is saved back under ID 1, the ID that VrniPritiske(1) reads.
            pritiski.ID = 1;
            await database.ShraniPritisk(pritiski);
        }
        catch
        {

        }
        PreveriVeljavnost();
    }
}
