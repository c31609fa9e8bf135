/*
 * Groups numeric identifiers for diagnostic actions into nested static classes. Each action class
 * holds a long Id and splits its parameter numbers into an In class and an Out class. In every
 * action shown, each parameter id equals the action Id times ten plus an offset: SetPrl 670 gives
 * 6700 and 6701. No number repeats between the In and Out classes of one action. All members are
 * const, so their values are compiled into the assemblies that use them, and changing one means
 * rebuilding those callers.
 */
namespace Exodus.Core.Helpers
{
    public static class DiagnosticsContract
    {
        /// <summary>
        /// Sits above every action-derived number here (the highest is 41000), so it cannot collide
        /// with an action parameter.
        /// </summary>
        public const int IsLogZipped = 100001;

        public const int ContentOnFS = 100002;

        public static class FactoryReset
        {
            /// <summary>
            /// Typed long, unlike the int parameter ids below; 690 × 10 = 6900 is where this
            /// action's parameter numbers start.
            /// </summary>
            public const long Id = 690L;

            public static class In
            {
                /// <summary>
                /// Shares its name with Wipe.In.Backup_and_Restore (18002), so only the enclosing
                /// class tells the two numbers apart.
                /// </summary>
                public const int Backup_and_Restore = 6902;
            }

            public static class Out
            {
                public const int HasPermission = 6900;

                public const int Wiped = 6901;
            }
        }

        public static class BugReport
        {
            public const long Id = 980L;

            public static class Out
            {
                public const int Logs = 9800;
            }
        }

        public static class SetPrl
        {
            public const long Id = 670L;

            public static class In
            {
                public const int FileId = 6701;
            }

            public static class Out
            {
                public const int IsSet = 6700;
            }
        }

        public static class Flashing
        {
            public const long Id = 850L;

            public static class In
            {
                public const int FileIdList = 8500;

                public const int Os = 8501;
            }

            public static class Out
            {
                public const int FlashStatus = 8502;

                public const int ProblemFix = 8503;

                public const int PhoneIsAlive = 8504;
            }
        }

        public static class CrashLogs
        {
            /// <summary>
            /// A four-digit Id gives a five-digit parameter id, 31000, so the times-ten rule holds
            /// whatever the width.
            /// </summary>
            public const long Id = 3100L;

            public static class Out
            {
                public const int Logs = 31000;
            }
        }

        public static class Wipe
        {
            public const long Id = 1800L;

            public static class In
            {
                public const int WipeExternalStorage = 18000;

                /// <summary>
                /// Takes offset 2 while Out.WipeResults takes offset 1, so In and Out numbers
                /// interleave within 18000–18002.
                /// </summary>
                public const int Backup_and_Restore = 18002;
            }

            public static class Out
            {
                public const int WipeResults = 18001;
            }
        }

        public static class DumpSystem
        {
            public const long Id = 550L;

            public static class Out
            {
                public const int Logs = 5500;
            }
        }

        public static class Log
        {
            public const long Id = 540L;

            public static class In
            {
                public const int Filter = 5400;

                public const int PriorityLevel = 5401;
            }

            public static class Out
            {
                public const int Logs = 5402;
            }
        }

        public static class UninstallApplication
        {
            public const long Id = 1000L;

            public static class In
            {
                public const int PackageName = 10000;
            }

            public static class Out
            {
                public const int IsRemoved = 10001;
            }
        }

        public static class DiagnosticsInfo
        {
            public const long Id = 1060L;

            public static class Out
            {
                public const int HasExternalFlash = 10600;

                public const int HasInternalFlash = 10601;

                public const int IsDiagnosticsSupported = 10602;

                public const int IsFactoryResetSupported = 10603;

                public const int IsWipeSupported = 10605;
            }
        }

        public static class IsContentPresent
        {
            public const long Id = 1050L;

            public static class In
            {
                public const int ContentId = 10500;
            }

            public static class Out
            {
                public const int IsContentItemPresent = 10501;
            }
        }

        public static class TransactionAuditInfo
        {
            public const long Id = 4100L;

            public static class Out
            {
                public const int Url = 41000;
            }
        }

        /// <summary>
        /// The largest action here: its parameter ids run from 7500 to 7525, so offsets reach 25
        /// rather than staying below ten.
        /// </summary>
        public static class BackupFlashRestore
        {
            public const long Id = 750L;

            public static class In
            {
                public const int FileIdList = 7500;

                /// <summary>
                /// Os is 7507, which sits between Out.RestoreTarget (7506) and Out.PbSelected
                /// (7508), so a new Out member must check the In numbers before taking the next
                /// free value.
                /// </summary>
                public const int Os = 7507;
            }

            public static class Out
            {
                public const int BackupStatus = 7501;

                public const int FlashStatus = 7502;

                public const int RestoreStatus = 7503;

                public const int ProblemFix = 7504;

                public const int PhoneIsAlive = 7505;

                public const int RestoreTarget = 7506;

                /// <summary>
                /// The eighteen constants from here form three runs of six, all in the same content
                /// order (Pb, Sms, Calendar, Mms, Email, Multimedia): Selected at 7508–7513, Backup
                /// at 7514–7519 and Restore at 7520–7525. For example, PbRestore = PbSelected + 12.
                /// </summary>
                public const int PbSelected = 7508;

                public const int SmsSelected = 7509;

                public const int CalendarSelected = 7510;

                public const int MmsSelected = 7511;

                public const int EmailSelected = 7512;

                public const int MultimediaSelected = 7513;

                public const int PbBackup = 7514;

                public const int SmsBackup = 7515;

                public const int CalendarBackup = 7516;

                public const int MmsBackup = 7517;

                public const int EmailBackup = 7518;

                public const int MultimediaBackup = 7519;

                public const int PbRestore = 7520;

                public const int SmsRestore = 7521;

                public const int CalendarRestore = 7522;

                public const int MmsRestore = 7523;

                public const int EmailRestore = 7524;

                public const int MultimediaRestore = 7525;

                /// <summary>
                /// Plain lowercase string values grouped beside the Out ids; nothing in this class
                /// ties a given string to a particular Out key.
                /// </summary>
                public static class Consts
                {
                    public const string ResultTrue = "true";

                    public const string ResultFalse = "false";

                    public const string ResultSkipped = "skip";

                    public const string ResultSuccess = "success";

                    public const string ResultFail = "fail";

                    public const string ResultPhone = "phone";

                    public const string ResultExternal = "external";
                }
            }
        }
    }
}
