/*
 * Tests DataFacade, the single store reached through DataFacade.DF(), together with IOUtils file
 * round trips. The store is shared across tests, so each test uses names with its own prefix and
 * asserts only on its own rows. The tests cover column matching in FindAll and FindUnique, and
 * duplicate checks by name with an optional scope column. They also cover ID assignment and
 * deletion, and serialising every entity type under a culture that writes decimals with a comma.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Data.IO;
using Xunit;

namespace RiskShield.Tests
{
    public class DataFacadeTests
    {
        static DataFacade DF { get { return DataFacade.DF(); } }

        /// <summary>
        /// Saving gives the hazard its ID, which the tests read back.
        /// </summary>
        static Hazard SaveHazard(string name, string location)
        {
            Hazard h = new Hazard(DateTime.Today, DateTime.Today, "", location);
            h.Name = name;
            DF.SaveEntity(h);
            return h;
        }

        [Fact]
        public void FindAllMatchesEveryColumnWithValuesOfTheSameType()
        {
            Hazard a = SaveHazard("DF-Match", "yard");
            SaveHazard("DF-Match", "dock");
            RegisterRisk risk = new RegisterRisk();
            risk.Name = "DF-Match risk";
            risk.HazardID = a.ID;
            DF.SaveEntity(risk);

            // With several columns every value must match, so of the two DF-Match hazards only the
            // yard one is found.
            Assert.Single(DF.FindAll(typeof(Hazard), new object[] { "DF-Match", "yard" }, new string[] { "Name", "Location" }, null));
            Assert.Equal(2, DF.FindAll(typeof(Hazard), "DF-Match", "Name").Count);
            // The int ID matches HazardID while the same number as a string matches nothing, so a
            // value must have the column's type to match.
            Assert.Single(DF.FindAll(typeof(RegisterRisk), a.ID, "HazardID"));
            Assert.Empty(DF.FindAll(typeof(RegisterRisk), a.ID.ToString(), "HazardID"));
            // A type with no stored rows gives an empty list rather than an error.
            Assert.Empty(DF.FindAll(typeof(string)));
            // Two hazards share this name, and FindUnique throws DataException when more than one
            // row matches.
            Assert.Throws<DataException>(() => DF.FindUnique(typeof(Hazard), "DF-Match", "Name"));
        }

        [Fact]
        public void AnEntitysOwnSavedCopyIsNoDuplicate()
        {
            Hazard saved = SaveHazard("DF-Dupe", "");
            // The saved hazard is not a duplicate of itself, while a new, unsaved hazard with the
            // same name is.
            Assert.False(DF.HasDuplicate(saved));

            Hazard other = new Hazard();
            other.Name = "DF-Dupe";
            Assert.True(DF.HasDuplicate(other));

            WorkPlanStep step = new WorkPlanStep(-7, 1);
            step.Name = "DF-Dupe";
            DF.SaveEntity(step);
            WorkPlanStep sameNameOtherPlan = new WorkPlanStep(-8, 1);
            sameNameOtherPlan.Name = "DF-Dupe";
            // Duplicates are scoped by WorkPlanID: the same step name counts only when checked
            // against the plan ID that already holds it, -7.
            Assert.False(DF.HasDuplicate(sameNameOtherPlan, -8, "WorkPlanID"));
            Assert.True(DF.HasDuplicate(sameNameOtherPlan, -7, "WorkPlanID"));
        }

        [Fact]
        public void NewIDsFollowTheLargestAndUnsavedEntitiesCannotBeDeleted()
        {
            Hazard first = SaveHazard("DF-ID 1", "");
            Hazard middle = SaveHazard("DF-ID 2", "");
            Hazard last = SaveHazard("DF-ID 3", "");
            // IDs are consecutive, so three saves give first, first + 1 and first + 2.
            Assert.Equal(first.ID + 2, last.ID);

            DF.DeleteEntity(middle);
            Assert.Null(DF.GetEntity(typeof(Hazard), middle.ID));
            // After the middle hazard is deleted, the next ID is still last + 1 and the freed ID
            // is not reused.
            Assert.Equal(last.ID + 1, SaveHazard("DF-ID 4", "").ID);

            // A hazard that was never saved cannot be deleted; the call throws ArgumentException.
            Assert.Throws<ArgumentException>(() => DF.DeleteEntity(new Hazard()));
        }

        [Fact]
        public void EveryEntityTypeComesBackFromTheDataFileUnderACommaDecimalCulture()
        {
            DateTime day = DateTime.Today.AddDays(-3);
            IEntity[] entities = {
                new ApplicationInformation(day, "code", "Owner", true),
                new Hazard(day, day.AddDays(1), "Loose rail", "Stairs"),
                new IncidentIM(2, day, day.AddDays(-1), "09", "30", "AM", "Dock", "Forklift"),
                new IncidentPerson(3, "0400", "Female", "Cut", "Deep cut", "Hand"),
                new IncidentProperty(3, "Acme", "0411", "Gate", "Bent", 1500.50m),
                new IncidentSeverity("Major", 4),
                new RegisterConsequence("Minor", 2),
                new RegisterProbability("Likely", 4),
                new RegisterRisk(day, day, "Ann", "Ladder", 12.5m, "Week", "Fall", "Injury", "Tier", 3, 4, 5, 6, 7, 8),
                new RegisterRiskControl(9, 0, "Bob", "New"),
                new RiskMatrixCell(1, 2, 3),
                new RiskRating("High", 3, -256),
                new WorkPlan(day, day, "Bridge"),
                new WorkPlanStep(5, 2),
            };
            // The table built here has the store's shape: entity type maps to a table from ID to
            // entity.
            Hashtable db = new Hashtable();
            foreach (IEntity e in entities)
            {
                // RiskMatrixCell is left without a name, and its Name property is skipped in the
                // comparison further down.
                if (!(e is RiskMatrixCell)) e.Name = e.GetType().Name + " name";
                e.ID = 4;
                Hashtable rows = new Hashtable();
                rows[e.ID] = e;
                db[e.GetType()] = rows;
            }

            string file = Path.GetTempFileName();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Under de-DE, decimals such as 12.5m and 1500.50m are written with a comma, and
                // they must still come back equal.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                IOUtils.Serialise(file, db);
                Hashtable back = IOUtils.Deserialise(file);
                foreach (IEntity e in entities)
                {
                    object copy = ((Hashtable)back[e.GetType()])[4];
                    foreach (PropertyInfo pi in e.GetType().GetProperties())
                    {
                        if (e is RiskMatrixCell && pi.Name == "Name") continue;
                        // Every public property of each copy must equal the original's.
                        Assert.Equal(pi.GetValue(e, null), pi.GetValue(copy, null));
                    }
                }
            }
            finally
            {
                // The culture is restored and the temp file removed even when an assertion fails.
                Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(file);
            }
        }
    }
}
