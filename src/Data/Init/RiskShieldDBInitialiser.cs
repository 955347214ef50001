/*
 * Seeds an empty database with default lookup data: five probabilities, five consequences, four
 * risk ratings, five incident severities, and the 5 by 5 risk matrix that maps each probability
 * and consequence pair to a rating. DataFacade's static constructor calls InitDB when its cache
 * comes up empty. Everything is written through DataFacade.DF(), so it stays in memory until
 * DataFacade.Flush runs. Each type's table starts empty, so GetNextID numbers each type from 1 in
 * the order its entities are saved.
 */
using System;
using System.Drawing;

using WelraTor.RiskShield.Pocket.Util;
using System.Text;

namespace WelraTor.RiskShield.Pocket.Data.Init
{
    /// <summary>
    /// Initial data for new databases.
    /// </summary>
    public class RiskShieldDBInitialiser
    {
        private RiskShieldDBInitialiser() {}
        /// <summary>
        /// Builds the risk matrix, then the severities; the two touch different entity types and do
        /// not depend on each other.
        /// </summary>
        public static void InitDB()
        {
            InitDefaultRiskMatrix();
            SeverityCombo();
        }

        private static void SetRegistryKey()
        {
            RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\RiskShield");
            byte[] dateFirstRun = (byte[])Registry.LocalMachine.OpenSubKey(@"SOFTWARE\RiskShield").GetValue("DateFirstRun");
            string stringValue = System.Text.Encoding.Unicode.GetString(dateFirstRun,0,dateFirstRun.Length);
            ASCIIEncoding ae = new ASCIIEncoding();
            dateFirstRun = ae.GetBytes(stringValue==""?DateTime.Now.ToString():stringValue);
            byte[] rto = ae.GetBytes("Trial Version");
            byte[] rc = ae.GetBytes("");
            byte[] exp = ae.GetBytes("false");

            rk.SetValue("DateFirstRun", dateFirstRun); 
            rk.SetValue("RegisteredTo", rto); 
            rk.SetValue("RegistrationCode", rc); 
            rk.SetValue("Expired", exp); 
            rk.Close(); 

        }
        /// <summary>
        /// Saved in list order, so Insignificant gets ID 1 and Catastrophic ID 5, matching their
        /// Order values.
        /// </summary>
        private static void SeverityCombo()
        {
            System.Collections.ArrayList l = new System.Collections.ArrayList();
            IncidentSeverity ins = new IncidentSeverity("Insignificant", 1);
            IncidentSeverity min = new IncidentSeverity("Minor", 2);
            IncidentSeverity mod = new IncidentSeverity("Moderate", 3);
            IncidentSeverity maj = new IncidentSeverity("Major", 4);
            IncidentSeverity cat = new IncidentSeverity("Catastrophic", 5);

            l.Add(ins);
            l.Add(min);
            l.Add(mod);
            l.Add(maj);
            l.Add(cat);
            DataFacade.DF().SaveEntities(l);
        }

        private static void InitDefaultRiskMatrix() 
        {
            System.Collections.ArrayList l = new System.Collections.ArrayList();
            
            RegisterProbability rare = new RegisterProbability("Rare", 1);
            RegisterProbability unlikely = new RegisterProbability("Unlikely", 2);
            RegisterProbability possible = new RegisterProbability("Possible", 3);
            RegisterProbability likely = new RegisterProbability("Likely", 4);
            RegisterProbability cert = new RegisterProbability("Almost Certain", 5);
            l.Add(rare);
            l.Add(unlikely);
            l.Add(possible);
            l.Add(likely);
            l.Add(cert);

            RegisterConsequence ins = new RegisterConsequence("Insignificant", 1);
            RegisterConsequence min = new RegisterConsequence("Minor", 2);
            RegisterConsequence mod = new RegisterConsequence("Moderate", 3);
            RegisterConsequence maj = new RegisterConsequence("Major", 4);
            RegisterConsequence cat = new RegisterConsequence("Catastrophic", 5);
            l.Add(ins);
            l.Add(min);
            l.Add(mod);
            l.Add(maj);
            l.Add(cat);

            // Color is stored as a packed ARGB int from Color.ToArgb rather than as a Color.
            RiskRating low = new RiskRating("Low", 1, Color.Green.ToArgb());
            RiskRating medium = new RiskRating("Moderate", 2, Color.Gray.ToArgb());
            RiskRating high = new RiskRating("High", 3, Color.Yellow.ToArgb());
            RiskRating extreme = new RiskRating("Extreme", 4, Color.Red.ToArgb());
            l.Add(low);
            l.Add(medium);
            l.Add(high);
            l.Add(extreme);

            // Must come before the cells are built, because RMC copies p.ID, c.ID and r.ID, which
            // stay 0 until these entities are saved. With empty tables this gives Rare to Almost
            // Certain IDs 1 to 5, Insignificant to Catastrophic IDs 1 to 5, and Low to Extreme IDs
            // 1 to 4.
            DataFacade.DF().SaveEntities(l);

            // Rows run from Almost Certain down to Rare, and columns from Insignificant to
            // Catastrophic. Each cell is saved as RMC builds it. Example: RMC(possible, mod, high)
            // stores a cell with probability 3, consequence 3 and rating 3.
            RiskMatrixCell[][] cells = new RiskMatrixCell[][] 
            {
                /*********************** CAT *************************/
                new RiskMatrixCell[] {
                    RMC(cert, ins, high), 
                    RMC(cert, min, high), 
                    RMC(cert, mod, extreme), 
                    RMC(cert, maj, extreme), 
                    RMC(cert, cat, extreme)
                },
                /********************* LIK ***************************/
                new RiskMatrixCell[] {
                    RMC(likely, ins, medium), 
                    RMC(likely, min, high), 
                    RMC(likely, mod, high), 
                    RMC(likely, maj, extreme), 
                    RMC(likely, cat, extreme) 
                },
                /****************** POS *************************/
                new RiskMatrixCell[] {
                    RMC(possible, ins, low), 
                    RMC(possible, min, medium), 
                    RMC(possible, mod, high), 
                    RMC(possible, maj, extreme), 
                    RMC(possible, cat, extreme) 
                },
                /******************* UNL **********************/
                new RiskMatrixCell[] {
                    RMC(unlikely, ins, low), 
                    RMC(unlikely, min, low), 
                    RMC(unlikely, mod, medium), 
                    RMC(unlikely, maj, high), 
                    RMC(unlikely, cat, extreme) 
                },
                /****************** RAR ***********************/
                new RiskMatrixCell[] {
                    RMC(rare, ins, low), 
                    RMC(rare, min, low), 
                    RMC(rare, mod, medium), 
                    RMC(rare, maj, high), 
                    RMC(rare, cat, high)
                }
            };
        }

        /// <summary>
        /// Builds a cell from the three saved IDs and saves it at once, which takes the next
        /// RiskMatrixCell ID.
        /// </summary>
        private static RiskMatrixCell RMC(RegisterProbability p, RegisterConsequence c, RiskRating r)
        {
            RiskMatrixCell cell = new RiskMatrixCell(p.ID, c.ID, r.ID);
            DataFacade.DF().SaveEntity(cell);
            return cell;
        }
    }
}
