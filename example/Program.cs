// A caller's part: register the providers, derive a sizing class from CCalcCommon, open the data
// file named on the command line and look up pipe data, a rating class and unit conversions.
using System;
using CalcCommon;
using CalcCommon.Stubs;

namespace CalcCommonExample
{
    class ExampleSizing : CCalcCommon
    {
        /// <summary>
        /// The data file path goes unchanged to the CCalcCommon constructor.
        /// </summary>
        public ExampleSizing(string dataFile) : base(dataFile) { }

        public int Run()
        {
            // OpenDBConnection returns an empty string on success and error text otherwise. Any
            // other text is printed and the run ends with exit code 1.
            string openError = OpenDBConnection();
            if (openError != "")
            {
                Console.WriteLine(openError);
                return 1;
            }
            // The three Init calls load the pipe, valve size and rating data. They run after the
            // connection is open and before the lookups below, the same order the tests use.
            InitPipeData();
            InitSizeIdData();
            InitASMEB1634Data();

            // Size id 5 with schedule id 2. A pair with no row comes back with sizeId 0 and
            // unassigned dimensions.
            PipeData pipe = GetPipeData(5, 2);
            Console.WriteLine("Pipe size " + pipe.sizeRef + " schedule " + pipe.scheduleRef + ": OD " + pipe.od.ToString(3)
                + ", ID " + pipe.id.ToString(3) + ", wall " + pipe.wallThickness.ToString(3) + " (" + pipe.id_mm + " mm ID)");

            TValue press = new TValue(), temp = new TValue();
            press.Assign(500, UOM.PSIG);
            temp.Assign(250, UOM.DEGF);
            // The pressure is already gauge, so no barometric pressure is taken off before the
            // rating lookup.
            Console.WriteLine("Minimum rating class for material 10 at " + press + " and " + temp + ": "
                + GetMinReqANSIRating(10, press, temp));

            Console.WriteLine(press + " = " + press.ConvertTo(UOM.BARG).ToString(4));
            TValue flow = new TValue();
            flow.Assign(100, UOM.GPM);
            Console.WriteLine(flow + " = " + flow.ConvertTo(UOM.M3HR).ToString(4));
            return 0;
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            // Without a data file the program prints usage and exits with code 2, which keeps it
            // apart from the open failure's code 1.
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: dotnet run --project example -- DATA_FILE");
                Console.WriteLine("DATA_FILE is a SQLite file made from src/schema.sql (and example/sample.sql).");
                return 2;
            }
            // Registration comes first because CCalcCommon's field initializers look up the
            // provider names as soon as ExampleSizing is constructed.
            ProviderRegistration.RegisterAll();
            return new ExampleSizing(args[0]).Run();
        }
    }
}
