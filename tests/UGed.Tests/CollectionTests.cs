/*
 * Checks that every keyed collection refuses a duplicate key and accepts that key again once
 * Clear, Remove by key or Remove by index has freed it. One helper runs the same sequence for each
 * collection, and a second test checks that a key stored through the indexer also blocks Add.
 */
using System;
using UncleGED.Collections;
using Xunit;

namespace UGed.Tests
{
    /// <summary>The collections refuse a key twice, but take back a key that Clear or Remove freed.</summary>
    public class CollectionTests
    {
        /// <summary>
        /// The order matters: one add succeeds and a second is refused, then each of the three ways
        /// of freeing the key must let the next add succeed. The last add is refused again, so
        /// freeing never leaves the key permanently open. The add delegate builds a fresh item on
        /// each call, and key must equal the key the collection derives from that item.
        /// </summary>
        private static void KeyIsFreedAndRefusedAgain(Func<bool> add, Action clear, Action<string> remove, Action<int> removeAt, string key)
        {
            Assert.True(add());
            Assert.False(add());
            clear();
            Assert.True(add());
            remove(key);
            Assert.True(add());
            removeAt(0);
            Assert.True(add());
            Assert.False(add());
        }

        [Fact]
        public void ClearAndRemoveFreeTheKey()
        {
            Individuals inds = new Individuals();
            // Each collection's Remove overloads bind to Action<string> and Action<int> by
            // method-group conversion, so the same name serves both the key and the index case.
            KeyIsFreedAndRefusedAgain(() => inds.Add(new Individual { ID = "@I1@" }), inds.Clear, inds.Remove, inds.Remove, "@I1@");
            Families fams = new Families();
            KeyIsFreedAndRefusedAgain(() => fams.Add(new Family { ID = "@F1@" }), fams.Clear, fams.Remove, fams.Remove, "@F1@");
            Children children = new Children();
            // A child is keyed by FamilyID followed by ChildID, so "@F1@" and "@I1@" give
            // "@F1@@I1@".
            KeyIsFreedAndRefusedAgain(() => children.Add(new Child { FamilyID = "@F1@", ChildID = "@I1@" }), children.Clear, children.Remove, children.Remove, "@F1@@I1@");
            Sources sources = new Sources();
            KeyIsFreedAndRefusedAgain(() => sources.Add(new Source { ID = "@S1@" }), sources.Clear, sources.Remove, sources.Remove, "@S1@");
            Notes notes = new Notes();
            KeyIsFreedAndRefusedAgain(() => notes.Add(new Note { ID = "@N1@" }), notes.Clear, notes.Remove, notes.Remove, "@N1@");
            LifeEvents events = new LifeEvents();
            KeyIsFreedAndRefusedAgain(() => events.Add(new LifeEvent { ID = "@I1@1" }), events.Clear, events.Remove, events.Remove, "@I1@1");
            Surnames surnames = new Surnames();
            KeyIsFreedAndRefusedAgain(() => surnames.Add(new Surname { FamilyName = "Smith" }), surnames.Clear, surnames.Remove, surnames.Remove, "Smith");
            Occupations occs = new Occupations();
            // Occupations.Add returns an object rather than a bool, so a non-null result counts as
            // accepted.
            KeyIsFreedAndRefusedAgain(() => occs.Add("Weaver", "Ann", "k1") != null, occs.Clear, occs.Remove, occs.Remove, "k1");
            Ancestors ancestors = new Ancestors();
            KeyIsFreedAndRefusedAgain(() => ancestors.Add(new Ancestor { PersonId = "@I1@" }), ancestors.Clear, ancestors.Remove, ancestors.Remove, "@I1@");
            Locations locs = new Locations();
            // For Locations, the clear step also calls DumpHt right after Clear.
            KeyIsFreedAndRefusedAgain(() => locs.Add("Leeds", "Ann", LifeEvent.EventTypes.etBirth, "k1"), () => { locs.Clear(); locs.DumpHt(); }, locs.Remove, locs.Remove, "k1");
            FamList famList = new FamList();
            KeyIsFreedAndRefusedAgain(() => famList.Add("@F1@", "@F1@"), famList.Clear, famList.Remove, famList.Remove, "@F1@");
            Gendices gendices = new Gendices();
            KeyIsFreedAndRefusedAgain(() => gendices.Add("p1.html", "SMITH", "Ann", "", "", "", "", "k1"), gendices.Clear, gendices.Remove, gendices.Remove, "k1");
            IndiLines lines = new IndiLines();
            // The test expects the entry added with 7 to be removable under the key "IL7".
            KeyIsFreedAndRefusedAgain(() => lines.Add("@I1@", 7), lines.Clear, lines.Remove, lines.Remove, "IL7");
        }

        /// <summary>
        /// Storing a family or ancestor through the indexer takes its key, so a later Add of the
        /// same id is refused and the count stays at one.
        /// </summary>
        [Fact]
        public void AKeySetThroughTheIndexerIsRefusedByAdd()
        {
            Families fams = new Families();
            fams["@F1@"] = new Family { ID = "@F1@" };
            Assert.False(fams.Add(new Family { ID = "@F1@" }));
            Assert.Equal(1, fams.Count);
            Ancestors ancestors = new Ancestors();
            ancestors["@I1@"] = new Ancestor { PersonId = "@I1@" };
            Assert.False(ancestors.Add(new Ancestor { PersonId = "@I1@" }));
        }
    }
}
