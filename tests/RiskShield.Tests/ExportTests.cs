/*
 * Checks the CSV files that ExportList writes for risks and incidents. Each test saves its
 * records, puts them into the form's private list field through Reflect and calls the private
 * retrieve method. It then reads the file from the relative My Documents/Risk Shield folder.
 */
using System;
using System.Collections;
using System.IO;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;
using Xunit;

namespace RiskShield.Tests
{
    public class ExportTests
    {
        public ExportTests() { Reflect.StartProgram(); }

        [Fact]
        public void ARiskIsExportedWithItsCriteriaAndControls()
        {
            DataFacade df = DataFacade.DF();
            // Probability and consequence IDs are looked up by name, so the criteria row depends
            // on those stored entries.
            RegisterRisk risk = new RegisterRisk(new DateTime(2026, 3, 4), new DateTime(2026, 3, 5), "Ann", "From the ladder",
                2m, "Week", "Fall", "Broken arm", null,
                df.FindUnique(typeof(RegisterProbability), "Possible", "Name").ID,
                df.FindUnique(typeof(RegisterConsequence), "Major", "Name").ID, 0, 0, 0, 0);
            risk.Name = "Export fall";
            df.SaveEntity(risk);
            RegisterRiskControl control = new RegisterRiskControl(risk.ID, 0, "Bob", "Existing");
            control.Name = "Harness";
            df.SaveEntity(control);

            using (ExportList export = new ExportList())
            {
                Reflect.Set(export, "risk", new ArrayList(new object[] { risk }));
                Reflect.Call(export, "RetrieveRisk");
            }

            // Rows are split on \n alone. The expected rows hold no \r and there is no empty last
            // row, so the writer ends lines with a bare \n and adds none after the last row.
            string[] rows = File.ReadAllText("My Documents/Risk Shield/Risk Register.csv").Split('\n');
            // The risk row is followed by a Risk Criteria row with the consequence, the
            // probability and the resulting rating, then by one row per control; Possible with
            // Major gives Extreme.
            Assert.Equal(new string[] {
                "\"Export fall\",Open,Week,,,04/Mar/2026,05/Mar/2026,\"From the ladder\",0,2,,\"Ann\",,\"Fall\",\"Broken arm\",",
                ",Risk Criteria,Major,,Possible,,Extreme,,,,,,,,,",
                ",Control,\"Harness\",Existing,,,,,,,,,,,,",
            }, rows);
        }

        [Fact]
        public void AnIncidentRowHasTheColumnsOfTheRowsUnderIt()
        {
            DataFacade df = DataFacade.DF();
            IncidentIM incident = new IncidentIM();
            incident.Name = "Export spill";
            incident.DateOccured = new DateTime(2026, 3, 4);
            df.SaveEntity(incident);
            IncidentPerson person = new IncidentPerson(incident.ID, "", "Male", "", "", "");
            person.Name = "Ann";
            df.SaveEntity(person);

            using (ExportList export = new ExportList())
            {
                Reflect.Set(export, "incident", new ArrayList(new object[] { incident }));
                Reflect.Call(export, "RetrieveIncident");
            }

            string[] rows = File.ReadAllText("My Documents/Risk Shield/Incident.csv").Split('\n');
            Assert.StartsWith("04/Mar/2026,\"Export spill\",", rows[0]);
            // Only the field counts are compared, by splitting each row on commas.
            Assert.Equal(rows[1].Split(',').Length, rows[0].Split(',').Length);
        }
    }
}
