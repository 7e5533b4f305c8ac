/*
 * Builds the fixed menu of ad-size choices for a product code, returning each choice as a JiraDrop
 * that pairs a numeric ID with display text. GetAdSizeList compares its argument against a chain
 * of literal codes, fills a fresh list with the hard-coded entries of the one branch that matches,
 * and returns that list. Nothing is read from a database, a field or a file, so the result depends
 * only on the argument: the same code yields the same entries in the same order. Codes outside the
 * chain yield an empty list.
 */
using System;
using System.Collections.Generic;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Matching is by exact integer equality down an if/else-if chain, and each code appears in
        /// only one branch, so at most one branch runs. For example, GetAdSizeList(12078) returns
        /// three entries with IDs 12079, 12080 and 12081, in that order. GetAdSizeList(0), or any
        /// negative or unlisted value, returns a list with Count 0, never null.
        /// </summary>
        public List<JiraDrop> GetAdSizeList(int product)
        {
            // A new list is created on every call, so a caller may sort, filter or add to the
            // result without affecting later calls. When no branch matches, this list is returned
            // still empty.
            var AdSize = new List<JiraDrop>();

            // Entries are added in the order shown, and that insertion order is the only ordering
            // the list carries. A caller that displays the list as-is shows sizes in this
            // sequence, so moving an Add changes which size users see first.
            if (product == 11624)
            {
                // Several Name strings end in a space, as this one does, and the space is part of
                // the returned text. A caller that matches a chosen size by Name must compare the
                // exact string or trim both sides; matching by ID avoids the issue.
                var JiraDrop = new JiraDrop() { ID = 11625, Name = "Full Page (7.375 x 10.875) " };
                AdSize.Add(JiraDrop);

                // The ½ and ¼ in these Names are single characters, not the text "1/2" or "1/4". A
                // search for "1/2" will not find them, while the 13605 branch writes "1/3" with a
                // slash.
                var JiraDrop2 = new JiraDrop() { ID = 11626, Name = "½ P Vertical (3.3125 x 10.1875) " };
                AdSize.Add(JiraDrop2);

                var JiraDrop3 = new JiraDrop() { ID = 11627, Name = "½ Page (6.875 x 4.95)" };
                AdSize.Add(JiraDrop3);

                var JiraDrop4 = new JiraDrop() { ID = 11628, Name = "¼ Page (3.3125 x 4.95) " };
                AdSize.Add(JiraDrop4);

                var JiraDrop5 = new JiraDrop() { ID = 11629, Name = "Front Cover (6.875 x 5.375) " };
                AdSize.Add(JiraDrop5);

                var JiraDrop6 = new JiraDrop() { ID = 11630, Name = "Full Cover Bar (3.375 x 2.625) " };
                AdSize.Add(JiraDrop6);

                var JiraDrop7 = new JiraDrop() { ID = 11631, Name = "½ Cover Bar (3.375 x 1.25) " };
                AdSize.Add(JiraDrop7);

                var JiraDrop8 = new JiraDrop() { ID = 11632, Name = "Back Cover (7.375 x 10.875) " };
                AdSize.Add(JiraDrop8);

                // This entry's text has no dimensions, and its ID falls outside the consecutive
                // run 11625 to 11632 used by the other eight entries of this branch. Code that
                // infers a size from an ID range, or parses dimensions from Name, must handle it
                // separately.
                var JiraDrop9 = new JiraDrop() { ID = 12603, Name = "Double Page Spread" };
                AdSize.Add(JiraDrop9);
            }

            else if (product == 11633)
            {
                // This branch holds the longest list, and its IDs are not in ascending order. The
                // entries run from 12400 up through 14040 and then back down to 11634 and nearby
                // values, so position in the list, not the ID, decides display order.
                var JiraDrop = new JiraDrop() { ID = 12400, Name = "Poly Front Cover (7.5 x 4.8)" };
                AdSize.Add(JiraDrop);

                var JiraDrop1 = new JiraDrop() { ID = 12401, Name = "Poly Back Cover (9.8 x 5.625)" };
                AdSize.Add(JiraDrop1);

                var JiraDrop2 = new JiraDrop() { ID = 12402, Name = "Poly Inside Front Cover (10.875 x 5.625)" };
                AdSize.Add(JiraDrop2);

                var JiraDrop3 = new JiraDrop() { ID = 12900, Name = "Poly Inside Back Cover (10.875 x 5.625)" };
                AdSize.Add(JiraDrop3);

                // The numeric and later "a"-suffixed variable names are only locals. Each Add puts
                // its object into the list once, and the list order follows the Add calls however
                // the variables are numbered.
                var JiraDrop11 = new JiraDrop() { ID = 14034, Name = "Poly Front Cover Insert" };
                AdSize.Add(JiraDrop11);

                var JiraDrop12 = new JiraDrop() { ID = 14035, Name = "Poly Back Cover Insert" };
                AdSize.Add(JiraDrop12);

                var JiraDrop13 = new JiraDrop() { ID = 14036, Name = "Poly Front Cover 2 Panel Flyer" };
                AdSize.Add(JiraDrop13);

                var JiraDrop14 = new JiraDrop() { ID = 14037, Name = "Poly Front Cover 3 Panel Flyer" };
                AdSize.Add(JiraDrop14);

                var JiraDrop15 = new JiraDrop() { ID = 14038, Name = "Poly Back Cover Flyer" };
                AdSize.Add(JiraDrop15);

                var JiraDrop16 = new JiraDrop() { ID = 14039, Name = "Poly Back Cover 2 Panel Flyer" };
                AdSize.Add(JiraDrop16);

                var JiraDrop17 = new JiraDrop() { ID = 14040, Name = "Poly Back Cover 3 Panel Flyer" };
                AdSize.Add(JiraDrop17);

                var JiraDrop4 = new JiraDrop() { ID = 12403, Name = "Poly Double Panel/Box (2 x 4.8)" };
                AdSize.Add(JiraDrop4);

                var JiraDrop5 = new JiraDrop() { ID = 12404, Name = "Poly Single Panel/Box (2 x 2.35)" };
                AdSize.Add(JiraDrop5);

                // From here the branch adds a second set of sizes whose names lack the "Poly"
                // prefix. Both sets share one list, and each entry keeps its own distinct ID.
                var JiraDrop6 = new JiraDrop() { ID = 11634, Name = "Front Cover (6.19 x 5.95)" };
                AdSize.Add(JiraDrop6);

                var JiraDrop7 = new JiraDrop() { ID = 11635, Name = "Double Box (2.75 x 4) " };
                AdSize.Add(JiraDrop7);

                var JiraDrop8 = new JiraDrop() { ID = 11636, Name = "Single Box (2.75 x 2) " };
                AdSize.Add(JiraDrop8);

                var JiraDrop9 = new JiraDrop() { ID = 11637, Name = "Back Cover (9.36 x 4.96) " };
                AdSize.Add(JiraDrop9);

                // This entry is added before the one with ID 11638, so IDs in this run appear out
                // of numeric order in the result.
                var JiraDrop10 = new JiraDrop() { ID = 11639, Name = "Mini (3.35 x 8.25) " };
                AdSize.Add(JiraDrop10);

                var JiraDrop11a = new JiraDrop() { ID = 11638, Name = "Standard (5.25 x 8.25) " };
                AdSize.Add(JiraDrop11a);

                var JiraDrop12a = new JiraDrop() { ID = 12405, Name = "Standard Plus (5.25 x 10.875)" };
                AdSize.Add(JiraDrop12a);

                var JiraDrop13a = new JiraDrop() { ID = 11640, Name = "Flyer: 2 Panel (10.5 x 8.25)" };
                AdSize.Add(JiraDrop13a);

                var JiraDrop14a = new JiraDrop() { ID = 11641, Name = "Flyer: 3 Panel (10.5 x 8.25)" };
                AdSize.Add(JiraDrop14a);

                var JiraDrop15a = new JiraDrop() { ID = 11642, Name = "Menu: 3 Panel (16 x 8.25) " };
                AdSize.Add(JiraDrop15a);

                var JiraDrop16a = new JiraDrop() { ID = 13404, Name = "Menu: 4 Panel (16 x 8.25)" };
                AdSize.Add(JiraDrop16a);

                var JiraDrop17a = new JiraDrop() { ID = 13405, Name = "Large Menu: 4 Panel (21.5 x 8.25)" };
                AdSize.Add(JiraDrop17a);

                var JiraDrop18a = new JiraDrop() { ID = 12407, Name = "XL Menu: 4 Panel (16.75 x 10.75)" };
                AdSize.Add(JiraDrop18a);

                var JiraDrop19a = new JiraDrop() { ID = 12406, Name = "XL Menu: 3 Panel (16.75 x 10.75)" };
                AdSize.Add(JiraDrop19a);
            }

            else if (product == 12060)
            {
                // Names in this branch give plain numbers without units, except the last entry,
                // whose escaped quotes put inch marks into the text. Dimension formats in Name are
                // therefore not uniform even within one product.
                var JiraDrop = new JiraDrop() { ID = 12061, Name = "Full Cover (5 x 8.45)" };
                AdSize.Add(JiraDrop);

                var JiraDrop1 = new JiraDrop() { ID = 12062, Name = "Cover Box (5 x 7)" };
                AdSize.Add(JiraDrop1);

                var JiraDrop2 = new JiraDrop() { ID = 12063, Name = "Cover Bar (5 x 1.25)" };
                AdSize.Add(JiraDrop2);

                var JiraDrop3 = new JiraDrop() { ID = 12064, Name = "Full Page (5.5 x 10.75)" };
                AdSize.Add(JiraDrop3);

                var JiraDrop4 = new JiraDrop() { ID = 12065, Name = "Half Page (5.5 x 5.19)" };
                AdSize.Add(JiraDrop4);

                // Each \" in a regular C# string literal becomes one double-quote character, so
                // this Name contains a literal quote mark after 5 and another after 9.5.
                var JiraDrop5 = new JiraDrop() { ID = 12700, Name = "Back Page (5\" x 9.5\")" };
                AdSize.Add(JiraDrop5);
            }

            else if (product == 11691)
            {
                // This branch and the one for 12066 hold entries with identical names but
                // different IDs: 11692 here against 12067 there, and 12500 to 12505 against 12506
                // to 12511. The ID ties a size to its product, and a Name alone cannot tell the
                // two apart.
                var JiraDrop = new JiraDrop() { ID = 11692, Name = "Solo Card (10.875 x 5.25) " };
                AdSize.Add(JiraDrop);

                var JiraDrop12 = new JiraDrop() { ID = 12500, Name = "Custom Flyer 2-Panel (10.5\"w x 8.25\"h)" };
                AdSize.Add(JiraDrop12);

                var JiraDrop13 = new JiraDrop() { ID = 12501, Name = "Flyer 3 Panel (10.5\"w x 8.25\"h)" };
                AdSize.Add(JiraDrop13);

                var JiraDrop14 = new JiraDrop() { ID = 12502, Name = "Menu 3-Panel (16\"w x 8.25\"h)" };
                AdSize.Add(JiraDrop14);

                var JiraDrop15 = new JiraDrop() { ID = 12503, Name = "Menu 4-Panel (16\"w x 8.25\"h)" };
                AdSize.Add(JiraDrop15);

                var JiraDrop16 = new JiraDrop() { ID = 12504, Name = "XL Menu 3-Panel (16.75\"w x 10.75\"h)" };
                AdSize.Add(JiraDrop16);

                var JiraDrop17 = new JiraDrop() { ID = 12505, Name = "XL Menu 4-Panel (16.75\"w x 10.75\"h)" };
                AdSize.Add(JiraDrop17);
            }

            else if (product == 12066)
            {
                // These are the same seven names as in the 11691 branch, and only the IDs differ.
                // The flyer and menu entries here use the run 12506 to 12511.
                var JiraDrop = new JiraDrop() { ID = 12067, Name = "Solo Card (10.875 x 5.25)" };
                AdSize.Add(JiraDrop);


                var JiraDrop12 = new JiraDrop() { ID = 12506, Name = "Custom Flyer 2-Panel (10.5\"w x 8.25\"h)" };
                AdSize.Add(JiraDrop12);

                var JiraDrop13 = new JiraDrop() { ID = 12507, Name = "Flyer 3 Panel (10.5\"w x 8.25\"h)" };
                AdSize.Add(JiraDrop13);

                var JiraDrop14 = new JiraDrop() { ID = 12508, Name = "Menu 3-Panel (16\"w x 8.25\"h)" };
                AdSize.Add(JiraDrop14);

                var JiraDrop15 = new JiraDrop() { ID = 12509, Name = "Menu 4-Panel (16\"w x 8.25\"h)" };
                AdSize.Add(JiraDrop15);

                var JiraDrop16 = new JiraDrop() { ID = 12510, Name = "XL Menu 3-Panel (16.75\"w x 10.75\"h)" };
                AdSize.Add(JiraDrop16);

                var JiraDrop17 = new JiraDrop() { ID = 12511, Name = "XL Menu 4-Panel (16.75\"w x 10.75\"h)" };
                AdSize.Add(JiraDrop17);
            }

            else if (product == 11649)
            {
                // The measurements exist only as free text inside Name; no separate width or
                // height is stored. Any size calculation must therefore parse the string, and the
                // formats vary between branches.
                var JiraDrop = new JiraDrop() { ID = 11671, Name = "Front Cover (5.7 x 3.33) " };
                AdSize.Add(JiraDrop);

                var JiraDrop1 = new JiraDrop() { ID = 11672, Name = "Back Cover (3.75 x 2.2) " };
                AdSize.Add(JiraDrop1);

                var JiraDrop2 = new JiraDrop() { ID = 11673, Name = "1 Panel Insert (3 x 7.92)" };
                AdSize.Add(JiraDrop2);

                var JiraDrop3 = new JiraDrop() { ID = 11674, Name = "2 Panel Flyer (8.625 x 9.625)" };
                AdSize.Add(JiraDrop3);

                var JiraDrop4 = new JiraDrop() { ID = 11675, Name = "3 Panel Flyer (7.9167 x 10)" };
                AdSize.Add(JiraDrop4);

                var JiraDrop5 = new JiraDrop() { ID = 11676, Name = "6 Panel Flyer (16 x 10)" };
                AdSize.Add(JiraDrop5);
            }

            else if (product == 11646)
            {
                // This branch repeats the nine names of the 11624 branch, trailing spaces
                // included, with its own IDs: 11663 to 11670, plus 12602 for the spread.
                var JiraDrop = new JiraDrop() { ID = 11663, Name = "Full Page (7.375 x 10.875) " };
                AdSize.Add(JiraDrop);

                var JiraDrop1 = new JiraDrop() { ID = 11664, Name = "½ P Vertical (3.3125 x 10.1875) " };
                AdSize.Add(JiraDrop1);

                var JiraDrop2 = new JiraDrop() { ID = 11665, Name = "½ Page (6.875 x 4.95)" };
                AdSize.Add(JiraDrop2);

                var JiraDrop3 = new JiraDrop() { ID = 11666, Name = "¼ Page (3.3125 x 4.95) " };
                AdSize.Add(JiraDrop3);

                var JiraDrop4 = new JiraDrop() { ID = 11667, Name = "Front Cover (6.875 x 5.375) " };
                AdSize.Add(JiraDrop4);

                var JiraDrop5 = new JiraDrop() { ID = 11668, Name = "Full Cover Bar (3.375 x 2.625) " };
                AdSize.Add(JiraDrop5);

                var JiraDrop6 = new JiraDrop() { ID = 11669, Name = "½ Cover Bar (3.375 x 1.25) " };
                AdSize.Add(JiraDrop6);

                var JiraDrop7 = new JiraDrop() { ID = 11670, Name = "Back Cover (7.375 x 10.875) " };
                AdSize.Add(JiraDrop7);

                var JiraDrop8 = new JiraDrop() { ID = 12602, Name = "Double Page Spread" };
                AdSize.Add(JiraDrop8);
            }

            else if (product == 11647)
            {
                // IDs here run 11653 to 11657, except for the Feature Photo entry (11889) and the
                // spread (12604). Those two sit among the others in list position but not in
                // numeric order.
                var JiraDrop = new JiraDrop() { ID = 11653, Name = "Full Page (5.75 x 10.875) " };
                AdSize.Add(JiraDrop);

                var JiraDrop1 = new JiraDrop() { ID = 11654, Name = "½ Page (5.25 x 4.875) " };
                AdSize.Add(JiraDrop1);

                var JiraDrop2 = new JiraDrop() { ID = 11655, Name = "Front Cover (5.75 x 6.75) " };
                AdSize.Add(JiraDrop2);

                var JiraDrop3 = new JiraDrop() { ID = 11889, Name = "Feature Photo (2.125 x 2.125)" };
                AdSize.Add(JiraDrop3);

                var JiraDrop4 = new JiraDrop() { ID = 11656, Name = "Full Cover Bar (5.5 x 1.375)" };
                AdSize.Add(JiraDrop4);

                var JiraDrop5 = new JiraDrop() { ID = 11657, Name = "Back Page (5.75 x 10.875) " };
                AdSize.Add(JiraDrop5);

                var JiraDrop6 = new JiraDrop() { ID = 12604, Name = "Double Page Spread" };
                AdSize.Add(JiraDrop6);
            }

            else if (product == 11648)
            {
                // This branch has the same layout as the 11647 branch without the Feature Photo
                // entry. That leaves six entries, with IDs 11658 to 11662 and 12605.
                var JiraDrop = new JiraDrop() { ID = 11658, Name = "Full Page (5.75 x 10.875) " };
                AdSize.Add(JiraDrop);

                var JiraDrop1 = new JiraDrop() { ID = 11659, Name = "½ Page (5.25 x 4.875) " };
                AdSize.Add(JiraDrop1);

                var JiraDrop2 = new JiraDrop() { ID = 11660, Name = "Front Cover (5.75 x 6.75) " };
                AdSize.Add(JiraDrop2);

                var JiraDrop3 = new JiraDrop() { ID = 11661, Name = "Full Cover Bar (5.5 x 1.375)" };
                AdSize.Add(JiraDrop3);

                var JiraDrop4 = new JiraDrop() { ID = 11662, Name = "Back Page (5.75 x 10.875) " };
                AdSize.Add(JiraDrop4);

                var JiraDrop5 = new JiraDrop() { ID = 12605, Name = "Double Page Spread" };
                AdSize.Add(JiraDrop5);
            }

            else if (product == 11612)
            {
                // These are five entries with consecutive IDs 11613 to 11617, starting one above
                // the product code 11612. This branch has no spread or back-cover entry.
                var JiraDrop = new JiraDrop() { ID = 11613, Name = "Front Cover (4.125 x 5.25) " };
                AdSize.Add(JiraDrop);

                var JiraDrop1 = new JiraDrop() { ID = 11614, Name = "Full Page (8.25 x 5.25) " };
                AdSize.Add(JiraDrop1);

                var JiraDrop2 = new JiraDrop() { ID = 11615, Name = "½ Page Vertical (3.75 x 4.625) " };
                AdSize.Add(JiraDrop2);

                var JiraDrop3 = new JiraDrop() { ID = 11616, Name = "½ Page Horizontal (7.625 x 2.25) " };
                AdSize.Add(JiraDrop3);

                var JiraDrop4 = new JiraDrop() { ID = 11617, Name = "¼ Page (3.75 x 2.25) " };
                AdSize.Add(JiraDrop4);
            }

            else if (product == 12075)
            {
                // These are nine entries with consecutive IDs 13156 to 13164. Unlike in the 11624
                // and 11646 branches, the spread's ID continues the run rather than sitting apart
                // from it.
                var JiraDrop = new JiraDrop() { ID = 13156, Name = "Full Page (7.375 x 10.875)" };
                AdSize.Add(JiraDrop);

                var JiraDrop1 = new JiraDrop() { ID = 13157, Name = "½ P Vertical (3.3125 x 10.1875)" };
                AdSize.Add(JiraDrop1);

                var JiraDrop2 = new JiraDrop() { ID = 13158, Name = "½ Page (6.875 x 4.95)" };
                AdSize.Add(JiraDrop2);

                var JiraDrop3 = new JiraDrop() { ID = 13159, Name = "¼ Page (3.3125 x 4.95) " };
                AdSize.Add(JiraDrop3);

                var JiraDrop4 = new JiraDrop() { ID = 13160, Name = "Front Cover (6.875 x 5.375)" };
                AdSize.Add(JiraDrop4);

                var JiraDrop5 = new JiraDrop() { ID = 13161, Name = "Full Cover Bar (3.375 x 2.625) " };
                AdSize.Add(JiraDrop5);

                var JiraDrop6 = new JiraDrop() { ID = 13162, Name = "½ Cover Bar (3.375 x 1.25) " };
                AdSize.Add(JiraDrop6);

                var JiraDrop7 = new JiraDrop() { ID = 13163, Name = "Back Cover (7.375 x 10.875)" };
                AdSize.Add(JiraDrop7);

                var JiraDrop8 = new JiraDrop() { ID = 13164, Name = "Double Page Spread" };
                AdSize.Add(JiraDrop8);
            }

            else if (product == 12078)
            {
                // Only three entries are added, in the order full page, spread, half page, with
                // IDs rising by one.
                var JiraDrop = new JiraDrop() { ID = 12079, Name = "Full Page (5.375 x 8.25)" };
                AdSize.Add(JiraDrop);

                // This Name has two spaces before the opening parenthesis and one before the
                // closing one, and an exact-match comparison must reproduce them.
                var JiraDrop1 = new JiraDrop() { ID = 12080, Name = "Double Page Spread  (10.75 x 8.25 )" };
                AdSize.Add(JiraDrop1);

                var JiraDrop2 = new JiraDrop() { ID = 12081, Name = "Half Page (4.875 x 3.75)" };
                AdSize.Add(JiraDrop2);
            }

            else if (product == 13420)
            {
                // Names here put "w" and "h" after each dimension, with inch marks. The next
                // entry's separator is a capital X while the others use a lowercase x, so a parser
                // splitting on the separator must accept both cases.
                var JiraDrop = new JiraDrop() { ID = 13421, Name = "Front Cover (6.75\"w x 9\"h)" };
                AdSize.Add(JiraDrop);

                var JiraDrop1 = new JiraDrop() { ID = 13435, Name = "Ear Lug (3.75\"w X 0.9375\"h)" };
                AdSize.Add(JiraDrop1);

                var JiraDrop2 = new JiraDrop() { ID = 13422, Name = "Back Cover (6.75\"w x 10\"h)" };
                AdSize.Add(JiraDrop2);

                var JiraDrop3 = new JiraDrop() { ID = 13423, Name = "Full Page (6.75\"w x 10\"h)" };
                AdSize.Add(JiraDrop3);

                var JiraDrop4 = new JiraDrop() { ID = 13424, Name = "Half Page (6.75\"w x 4.9375\"h)" };
                AdSize.Add(JiraDrop4);

                var JiraDrop5 = new JiraDrop() { ID = 13425, Name = "Perfect Spread (13.625\"w x 10\"h)" };
                AdSize.Add(JiraDrop5);

                // The width is written as ".5" with no leading zero, which a strict numeric
                // pattern expecting a digit before the point would not match.
                var JiraDrop6 = new JiraDrop() { ID = 13426, Name = "Tab (.5\"w x 10\"h)" };
                AdSize.Add(JiraDrop6);
            }

            else if (product == 13427)
            {
                // These six entries are added with IDs 13428 to 13433 in ascending order, with no
                // gaps.
                var JiraDrop = new JiraDrop() { ID = 13428, Name = "Front Cover (10.25\"w x 9.75\"h)" };
                AdSize.Add(JiraDrop);

                var JiraDrop1 = new JiraDrop() { ID = 13429, Name = "Ear Lug (4.5\"w x 1375\"h)" };
                AdSize.Add(JiraDrop1);

                var JiraDrop2 = new JiraDrop() { ID = 13430, Name = "Back Cover (10.25\"w x 11.5\"h)" };
                AdSize.Add(JiraDrop2);

                var JiraDrop3 = new JiraDrop() { ID = 13431, Name = "Inside Full Page (10.25\"w x 11.5\"h)" };
                AdSize.Add(JiraDrop3);

                var JiraDrop4 = new JiraDrop() { ID = 13432, Name = "Perfect Spread (20.5\"w x 11.5\"h)" };
                AdSize.Add(JiraDrop4);

                var JiraDrop5 = new JiraDrop() { ID = 13433, Name = "Mega Insert (10\"w x 11\"h)" };
                AdSize.Add(JiraDrop5);
            }

            else if (product == 13243)
            {
                // The eight entries in this branch carry service names with no dimensions, so a
                // caller that expects a measurement inside Name gets none for this product.
                var JiraDrop = new JiraDrop() { ID = 13244, Name = "Power Ranker (SEM)" };
                AdSize.Add(JiraDrop);

                var JiraDrop1 = new JiraDrop() { ID = 13245, Name = "Website" };
                AdSize.Add(JiraDrop1);

                var JiraDrop2 = new JiraDrop() { ID = 13246, Name = "Dealbook.example BPP" };
                AdSize.Add(JiraDrop2);

                var JiraDrop3 = new JiraDrop() { ID = 13247, Name = "SEO" };
                AdSize.Add(JiraDrop3);

                var JiraDrop4 = new JiraDrop() { ID = 13248, Name = "Social Media" };
                AdSize.Add(JiraDrop4);

                var JiraDrop5 = new JiraDrop() { ID = 13249, Name = "Email Marketing" };
                AdSize.Add(JiraDrop5);

                var JiraDrop6 = new JiraDrop() { ID = 13250, Name = "Local Business Listing" };
                AdSize.Add(JiraDrop6);

                var JiraDrop7 = new JiraDrop() { ID = 13251, Name = "Reputation Management" };
                AdSize.Add(JiraDrop7);
            }

            else if (product == 12600)
            {
                // This and the following four branches each add a single entry. For these codes
                // the returned list has Count 1, so a selection built from it offers only one
                // choice.
                var JiraDrop = new JiraDrop() { ID = 12601, Name = "Custom" };
                AdSize.Add(JiraDrop);
            }

            else if (product == 12302)
            {
                // This entry's text reads like a prompt, but it is an ordinary item with ID 12303.
                // Selecting it yields that ID like any other entry.
                var JiraDrop = new JiraDrop() { ID = 12303, Name = "Select Ad Size" };
                AdSize.Add(JiraDrop);
            }

            else if (product == 13500)
            {
                var JiraDrop = new JiraDrop() { ID = 13501, Name = "Supplied Print" };
                AdSize.Add(JiraDrop);
            }
            else if (product == 13605)
            {
                // This Name places the dimensions after the label without parentheses, unlike most
                // entries, so parsing that looks for a parenthesised size will miss it.
                var JiraDrop = new JiraDrop() { ID = 13606, Name = "1/3 Page 6.875\" W x 3.29\" h" };
                AdSize.Add(JiraDrop);
            }
            else if (product == 14023)
            {
                // This is the last branch in the chain; a product code not matched here or above
                // falls through with no entries added.
                var JiraDrop = new JiraDrop() { ID = 14024, Name = "Promaison" };
                AdSize.Add(JiraDrop);
            }
            // The method returns the list filled by the matching branch, or the empty list created
            // at the start when no branch matched.
            return AdSize;
        }
    }
}
