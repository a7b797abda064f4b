/*
 * Provides shared engineering helpers for sizing code: TValue, a number tagged with a unit, and a
 * static ConvertUnits table that rewrites a double between units with fixed factors and hub units.
 * TValue arithmetic and comparisons require matching units, and its ConvertTo overloads feed
 * ConvertUnits. A constructor or a Set...DataSource method supplies the database connection and
 * the matching provider factory that SetParms uses. The Init... methods must then fill the cached
 * DataTables before GetPipeData, GetSizeIdData or the pressure-rating checks can find rows. Rating
 * checks convert pressure to psig and temperature to deg F, interpolate the material group's
 * ratings at that temperature and pick the lowest class that covers the pressure, while
 * CalcMessageList gathers errors and warnings for callers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace CalcCommon
{
    /// <summary>
    /// Instance state is limited to the connection, its provider factory, the parameter list and
    /// the cached lookup tables. The conversion, parsing and comparison helpers are static and need
    /// no instance or connection.
    /// </summary>
    public class CCalcCommon
    {
        // units of measurement
        public enum UOM
        {
            /// <summary>
            /// Members take consecutive integers from UNDEFINED = 0 except where a number is given:
            /// KGHR is 23, SCFM then jumps to 27 and CP to 33, so the ids in between are unused.
            /// TValue keeps these integers in uomId, so inserting or reordering members changes
            /// every later id.
            /// </summary>
            UNDEFINED, IN2, MM2, CM2, PSIG, PSIA, KGCM2A, KGCM2G, BARA, BARG, KPAA, KPAG, MPAA, MPAG,
            DEGF, DEGC, DEGK, DEGR, GPM, LPM, SM3HR, LBHR, FT3M, KGHR, SCFM = 27, NM3HR, CP = 33, SSU, CST, FT, M,
            LBFT3, KGM3, BTULB, CALGM, FT2, M2, FT3LB, M3KG, LBF, N, LBM, KG, DBA, LBSFT2, KGSM2, ATM,
            FPS, MPS, KGPS, LBPM, LBPS, LPH, BOPD, MSCFD, SCFH, SCFD, FT3PH, IN, MM, CM, MSCFH, DEG,
            NM3D, SM3D, MMSCFD, MMSCFH, NM, INLB, PSI, KGCM2, BAR, KPA, MPA, M3HR, M3D, BBLH, TPH, TPD, ACFM, ACFH
        }

        /// <summary>
        /// Pairs a double with a uomId from UOM. A uomId of 0 (UNDEFINED) marks the value as unset;
        /// new TValue(), Clear and a failed operator all produce that state. Being a struct, every
        /// assignment copies both fields, so ConvertTo and the operators never change the operand
        /// they are called on.
        /// </summary>
        public struct TValue
        {
            public double value;
            public int uomId;

            public override string ToString()
            {
                // The unit text comes from GetUOMRef: 14.7 with PSIA prints "14.7 psia", and an
                // unset value prints "0 UNDEFINED".
                return value + " " + GetUOMRef(uomId);
            }
            public string ToString(string format)
            {
                return value.ToString(format) + " " + GetUOMRef(uomId);
            }
            public string ToString(int precision)
            {
                // Builds a custom format with one required integer digit and up to precision
                // optional decimals. Precision 3 gives "0.###", so 2.34567 prints as 2.346 and 2.5
                // as 2.5; a precision of 0 or 1 both leave "0.#" because the loop starts at 2.
                string format = "0.#";
                for (int i = 2; i <= precision; i++)
                {
                    format += "#";
                }
                return value.ToString(format) + " " + GetUOMRef(uomId);
            }
            public void Assign(double val, UOM uom)
            {
                Assign(val, (int)uom);
            }
            public void Assign(double val, int uom)
            {
                value = val;
                uomId = uom;
            }
            public bool Assigned()
            {
                // True for any positive uomId. Clear, new TValue() and an operator given
                // mismatched units leave it false, which is the way to detect those outcomes.
                return (uomId > 0);
            }

            public void Clear()
            {
                value = 0;
                uomId = (int)UOM.UNDEFINED;
            }

            #region Operator Overloads
            // operator overloads to allow basic math between two TValue structs
            // two operands of the same type must have the same uomId (i.e. psia+psia is ok, psia + degc is not ok)

            public static TValue operator +(TValue a, TValue b)
            {
                // When the units differ the result stays the default TValue with uomId UNDEFINED,
                // so Assigned() tells a mismatch apart. Example: 10 psia + 5 psia gives 15 psia,
                // while 10 psia + 5 psig gives an unset value even though both are pressures.
                TValue tv = new TValue();
                if (a.uomId == b.uomId) tv.Assign(a.value + b.value, a.uomId);
                return tv;
            }

            public static TValue operator -(TValue a, TValue b)
            {
                TValue tv = new TValue();
                if (a.uomId == b.uomId) tv.Assign(a.value - b.value, a.uomId);
                return tv;
            }

            public static TValue operator *(TValue a, TValue b)
            {
                TValue tv = new TValue();
                if (a.uomId == b.uomId) tv.Assign(a.value * b.value, a.uomId);
                return tv;
            }

            public static TValue operator /(TValue a, TValue b)
            {
                TValue tv = new TValue();
                // A divisor within TOL of zero also yields the unset default instead of an
                // infinity: 10 psia / 0 psia returns value 0 with uomId UNDEFINED.
                if (a.uomId == b.uomId && !eq(b.value, 0.0)) tv.Assign(a.value / b.value, a.uomId);
                return tv;
            }

            public static bool operator <(TValue a, TValue b)
            {
                // Each comparison first needs equal uomId, then applies the tolerance helpers, so
                // differences within TOL (1e-8) count as equal: 1.0 psia < 1.000000005 psia is
                // false. Every comparison in this region yields false when the units differ.
                return (a.uomId == b.uomId && lt(a.value, b.value));
            }

            public static bool operator >(TValue a, TValue b)
            {
                return (a.uomId == b.uomId && gt(a.value, b.value));
            }

            public static bool operator <=(TValue a, TValue b)
            {
                return (a.uomId == b.uomId && lte(a.value, b.value));
            }

            public static bool operator >=(TValue a, TValue b)
            {
                return (a.uomId == b.uomId && gte(a.value, b.value));
            }

            public static bool operator ==(TValue a, TValue b)
            {
                // Equality is tolerance based and therefore not transitive: with TOL 1e-8, 0
                // equals 0.8e-8 and 0.8e-8 equals 1.6e-8, yet 0 and 1.6e-8 are not equal.
                return (a.uomId == b.uomId && eq(a.value, b.value));
            }

            public static bool operator !=(TValue a, TValue b)
            {
                return (a.uomId == b.uomId && !eq(a.value, b.value));
            }

            public override bool Equals(object obj)
            {
                if (obj is TValue)
                    return eq(this.value, ((TValue)obj).value);

                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            #endregion

            #region Unit conversion functions
            public TValue ConvertTo(int newUom)
            {
                // Each short overload fills the inputs it does not take with new TValue() (unit
                // UNDEFINED), a specific gravity of 0, a false ixvavanFlag and
                // default(FluidState), then calls the full ConvertTo. A conversion that needs one
                // of those missing inputs, such as gauge to absolute pressure, fails and hands
                // back the value unchanged.
                return ConvertTo((UOM)newUom, new TValue(), new TValue(), new TValue(), new TValue(), 0, false, default(FluidState));
            }
            public TValue ConvertTo(UOM newUom)
            {
                return ConvertTo(newUom, new TValue(), new TValue(), new TValue(), new TValue(), 0, false, default(FluidState));
            }
            public TValue ConvertTo(int newUom, TValue atmPress)
            {
                // atmPress is what gauge and absolute conversions add or subtract; any pressure
                // unit that ConvertUnits can bring into the source family works, e.g. 14.7 psia.
                return ConvertTo((UOM)newUom, atmPress, new TValue(), new TValue(), new TValue(), 0, false, default(FluidState));
            }
            public TValue ConvertTo(UOM newUom, TValue atmPress)
            {
                return ConvertTo(newUom, atmPress, new TValue(), new TValue(), new TValue(), 0, false, default(FluidState));
            }
            public TValue ConvertTo(int newUom, double specGrav, bool ixvavanFlag = false)
            {
                // Specific gravity is what conversions between cP and cSt or SSU need and what the
                // liquid mass factors around GPM multiply by. ixvavanFlag swaps the density-based
                // gas factors around SCFH for fixed numbers combined with specGrav.
                return ConvertTo((UOM)newUom, new TValue(), new TValue(), new TValue(), new TValue(), specGrav, ixvavanFlag, default(FluidState));
            }
            public TValue ConvertTo(UOM newUom, double specGrav, bool ixvavanFlag = false)
            {
                return ConvertTo(newUom, new TValue(), new TValue(), new TValue(), new TValue(), specGrav, ixvavanFlag, default(FluidState));
            }
            public TValue ConvertTo(int newUom, TValue density, double specGrav)
            {
                return ConvertTo((UOM)newUom, new TValue(), density, new TValue(), new TValue(), specGrav, false, default(FluidState));
            }
            public TValue ConvertTo(UOM newUom, TValue density, double specGrav)
            {
                return ConvertTo(newUom, new TValue(), density, new TValue(), new TValue(), specGrav, false, default(FluidState));
            }
            public TValue ConvertTo(UOM newUOM, TValue densityActual, TValue densityStd, TValue densityNorm)
            {
                // Actual, standard and normal densities feed the gas flow factors around SCFH:
                // standard density turns scfh into mass flow, actual over standard turns it into
                // acfm, acfh, m3/hr or m3/d, and standard over normal turns it into Nm3 units.
                return ConvertTo(newUOM, new TValue(), densityActual, densityStd, densityNorm, 0, false, default(FluidState));
            }
            public TValue ConvertTo(int newUOM, TValue densityActual, TValue densityStd, TValue densityNorm)
            {
                return ConvertTo((UOM)newUOM, new TValue(), densityActual, densityStd, densityNorm, 0, false, default(FluidState));
            }
            public TValue ConvertTo(UOM newUOM, Densities density)
            {
                return ConvertTo(newUOM, new TValue(), density.actual, density.std, density.norm, 0, false, default(FluidState));
            }
            public TValue ConvertTo(int newUOM, Densities density)
            {
                return ConvertTo((UOM)newUOM, density);
            }
            public TValue ConvertTo(UOM newUOM, Densities density, FluidState fluidState)
            {
                // Only the fluidState overloads can send M3HR and M3D through the gas route. Every
                // other overload passes default(FluidState), value 0, which is not Gas, so those
                // two units take the liquid GPM route.
                return ConvertTo(newUOM, new TValue(), density.actual, density.std, density.norm, 0, false, fluidState);
            }
            public TValue ConvertTo(int newUOM, Densities density, FluidState fluidState)
            {
                return ConvertTo((UOM)newUOM, density, fluidState);
            }

            public TValue ConvertTo(UOM newUom, TValue atmPress, TValue densityActual, TValue densityStd, TValue densityNorm, double specGrav, bool ixvavanFlag = false, FluidState fluidState = default(FluidState))
            {
                // Starts unset so that only a successful conversion carries the new unit.
                TValue result = new TValue();

                // converted value will always be returned as a double
                double newValue = value;
                // newValue is a local copy that ConvertUnits rewrites in place, so this value is
                // untouched. invert is always false here; only ConvertUnits' own recursion inverts
                // factors.
                int errCode = ConvertUnits(ref newValue, (UOM)uomId, newUom, atmPress.value, (UOM)atmPress.uomId, densityActual.value, (UOM)densityActual.uomId, densityStd.value, (UOM)densityStd.uomId, densityNorm.value, (UOM)densityNorm.uomId, specGrav, false, ixvavanFlag, fluidState);
                // On failure the returned copy keeps the old uomId, so comparing result.uomId with
                // newUom tells failure from success; asking for psig from a deg F value returns
                // the deg F value as it was.
                if (errCode == 0) result.Assign(newValue, newUom);
                else result = this; // return the original value if conversion not possible  

                return result;
            }
            // Converts a Gauge pressure to Absolute pressure
            public TValue GaugeToAbs(TValue barPress)
            {
                // Works on a copy. The barometric pressure is first expressed in the absolute unit
                // of this value's family so the two can be added. Example: 2 barg with 14.7 psia
                // converts 14.7 psia to about 1.0135 bara and returns about 3.0135 bara.
                TValue convVal = this;
                TValue barPressConv = new TValue();

                // Only the five gauge units get a conversion. For any other unit barPressConv
                // stays the default with uomId UNDEFINED, so the check below returns the value as
                // it was.
                switch ((UOM)uomId)
                {
                    case UOM.PSIG:
                        barPressConv = barPress.ConvertTo(UOM.PSIA);
                        break;
                    case UOM.KGCM2G:
                        barPressConv = barPress.ConvertTo(UOM.KGCM2A);
                        break;
                    case UOM.BARG:
                        barPressConv = barPress.ConvertTo(UOM.BARA);
                        break;
                    case UOM.KPAG:
                        barPressConv = barPress.ConvertTo(UOM.KPAA);
                        break;
                    case UOM.MPAG:
                        barPressConv = barPress.ConvertTo(UOM.MPAA);
                        break;

                    // Currently no need to convert to UOM ATM
                    case UOM.BARA:
                    case UOM.KPAA:
                    case UOM.MPAA:
                        break;
                }

                // The sum takes the unit of the converted barometric pressure, which is the
                // absolute partner of this value's gauge unit, e.g. PSIG becomes PSIA.
                if (barPressConv.uomId != (int)UOM.UNDEFINED)
                    convVal.Assign(convVal.value + barPressConv.value, barPressConv.uomId);

                return convVal;
            }

            // Converts Absolute pressure to Gauge pressure
            public TValue AbsToGauge(TValue barPress)
            {
                // The mirror of GaugeToAbs: the barometric pressure is converted to this absolute
                // unit and subtracted, and the result carries the gauge partner's unit. Example:
                // 114.7 psia with 14.7 psia gives 100 psig. Other units are returned as they are.
                TValue convVal = this;
                TValue barPressConv = new TValue();

                // Here the barometric pressure goes to the same absolute unit as this value, and
                // the gauge unit is only derived afterwards from that absolute unit through
                // GetGaugePressureUOM.
                switch ((UOM)uomId)
                {
                    case UOM.PSIA:
                        barPressConv = barPress.ConvertTo(UOM.PSIA);
                        break;
                    case UOM.KGCM2A:
                        barPressConv = barPress.ConvertTo(UOM.KGCM2A);
                        break;
                    case UOM.BARA:
                        barPressConv = barPress.ConvertTo(UOM.BARA);
                        break;
                    case UOM.KPAA:
                        barPressConv = barPress.ConvertTo(UOM.KPAA);
                        break;
                    case UOM.MPAA:
                        barPressConv = barPress.ConvertTo(UOM.MPAA);
                        break;

                    // Currently no need to convert to UOM ATM
                    case UOM.BARG:
                    case UOM.KPAG:
                    case UOM.MPAG:
                        break;
                }

                if (barPressConv.uomId != (int)UOM.UNDEFINED)
                    convVal.Assign(convVal.value - barPressConv.value, (int)GetGaugePressureUOM((UOM)barPressConv.uomId));

                return convVal;
            }

            #endregion
        }

        /// <summary>
        /// One pipe size and schedule as GetPipeData fills it. The *_in and *_mm doubles come
        /// straight from the table row, and the four TValue fields repeat the inch figures with
        /// uomId IN so they can go through ConvertTo. A row that is not found leaves every field at
        /// its default.
        /// </summary>
        public struct PipeData
        {
            public int sizeId;
            public int scheduleId;
            public string sizeRef;
            public string scheduleRef;
            public TValue size;
            public TValue od;
            public TValue wallThickness;
            public TValue id;
            public double size_in;
            public double size_mm;
            public double od_in;
            public double od_mm;
            public double wallThickness_in;
            public double wallThickness_mm;
            public double id_in;
            public double id_mm;

        }

        /// <summary>
        /// Filled by GetSizeIdData from the valve size table, which sets only sizeId, sizeRef,
        /// size_in and size_mm; inlet_size_in and inlet_size_mm stay 0 there.
        /// </summary>
        public struct SizeIdData
        {
            public int sizeId;
            public string sizeRef;
            public double size_in;
            public double size_mm;
            public double inlet_size_in;
            public double inlet_size_mm;
        }


        /// <summary>
        /// All three provider factories are looked up by invariant name on every construction,
        /// whichever one ends up used. GetFactory throws when a name is not registered with the
        /// runtime, so a missing provider makes object creation fail.
        /// </summary>
        protected DbProviderFactory SqlDBFactory = DbProviderFactories.GetFactory("System.Data.SqlClient");
        protected DbProviderFactory OleDBFactory = DbProviderFactories.GetFactory("System.Data.OleDb");
        protected DbProviderFactory OdbcDBFactory = DbProviderFactories.GetFactory("System.Data.Odbc");

        /// <summary>
        /// Set to the factory of the connection's provider by the constructors that take a
        /// connection or a file name, SetDataConn, SetOleDBDataSource and SetODBCDataSource;
        /// SetParms needs it.
        /// </summary>
        protected DbProviderFactory currentDBFactory = null;
        /// <summary>
        /// Shared by every query method. The constructors and setters only create or store it;
        /// OpenDBConnection is what opens it, and the query helpers expect it open.
        /// </summary>
        protected DbConnection dataConn = null;

        /// <summary>
        /// Lookup caches filled by InitPipeData, InitSizeIdData and InitASMEB1634Data. Until then
        /// they are null: GetPipeData and GetSizeIdData return defaults, and the rating lookups
        /// need the tables loaded.
        /// </summary>
        protected DataTable dtPipeData = null;
        protected DataTable dtSizeIdData = null;
        protected DataTable dtASMEB1634Ratings = null;
        protected DataTable dtB1634Map = null;
        protected DataTable dtMatClassMap = null;
        /// <summary>
        /// Reused parameter list: SetParms clears and refills it, so it holds the values of one
        /// query at a time, in placeholder order.
        /// </summary>
        protected List<DbParameter> parms = new List<DbParameter>();

        /// <summary>
        /// An absolute tolerance, not a relative one: 1000.000000005 equals 1000.0, and equally
        /// 1e-9 equals 9e-9, so values smaller than about 1e-8 cannot be told apart by eq, lt, lte,
        /// gt or gte.
        /// </summary>
        public const double TOL = 0.00000001;

        #region Backing Fields
        /// <summary>
        /// Receives the interpolated ratings from the latest GetMinReqANSIRating call as a side
        /// effect; it stays all zeros until a material with rating data has been checked.
        /// </summary>
        protected CCalcCommon.ANSIRatings allANSIRatings;


        /// <summary>
        /// Selects the alternate table set in InitPipeData and InitSizeIdData and makes
        /// InitASMEB1634Data return without loading anything. It starts false.
        /// </summary>
        protected bool bValSpeQSizing = false;
        #endregion

        /// <summary>
        /// Leaves dataConn and currentDBFactory null, so a connection setter must run before any
        /// query or SetParms.
        /// </summary>
        public CCalcCommon()
        {
        }


        /// <summary>
        /// For use with SQL Server
        /// </summary>
        /// <param name="dataConnIn"></param>
        public CCalcCommon(SqlConnection dataConnIn)
        {
            // Pairs the SQL Server connection with the SqlClient factory, so SetParms creates
            // SqlClient parameters for it.
            this.dataConn = dataConnIn;
            this.currentDBFactory = this.SqlDBFactory;
        }

        /// <summary>
        /// For use with OLE DB Data Sources (Access, Excel, etc.)
        /// </summary>
        /// <param name="dataConnIn"></param>
        public CCalcCommon(OleDbConnection dataConnIn)
        {
            this.dataConn = dataConnIn;
            this.currentDBFactory = this.OleDBFactory;
        }

        /// <summary>
        /// Convenience constructor for OLE DB Data Sources.  The connection object
        /// will be created using the file name provided.
        /// </summary>
        /// <param name="dataSourceFileName">Full path and file name for the OLE DB data source</param>
        public CCalcCommon(string dataSourceFileName)
        {
            // Delegates to SetOleDBDataSource, which builds the connection object but does not
            // open it.
            this.SetOleDBDataSource(dataSourceFileName);
        }

        /// <summary>
        /// For use with SQL Server
        /// </summary>
        /// <param name="dataConnIn"></param>
        public void SetDataConn(SqlConnection dataConnIn)
        {
            this.dataConn = dataConnIn;
            this.currentDBFactory = this.SqlDBFactory;

        }
        public void SetDataSource(string sourceFileName)
        {
            // Same as SetOleDBDataSource; a SQL Server connection is set only through SetDataConn
            // with a connection object.
            this.SetOleDBDataSource(sourceFileName);
        }


        public DbConnection GetDataConn()
        {
            return this.dataConn;
        }

        /// <summary>
        /// For use with OLE DB Data Sources
        /// </summary>
        /// <param name="sourceFileName">Full path and file name for the OLE DB data source</param>
        public void SetOleDBDataSource(string sourceFileName)
        {
            // Replaces the connection object without closing the previous one, so an open
            // connection should be closed first. The file name becomes the Data Source of a fixed
            // OLE DB connection string, and the connection is created but not opened.
            this.currentDBFactory = this.OleDBFactory;
            this.dataConn = this.OleDBFactory.CreateConnection();
            this.dataConn.ConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;jet oledb:database password=DB_PASSWORD_PLACEHOLDER;Data Source=" + sourceFileName + ";";
        }

        public void SetODBCDataSource(string dsn)
        {
            // The DSN is appended after a fixed driver clause; as with the OLE DB setter, the
            // connection is only created here, not opened.
            this.currentDBFactory = this.OdbcDBFactory;
            this.dataConn = this.OdbcDBFactory.CreateConnection();
            this.dataConn.ConnectionString = @"ODBC;DRIVER={Microsoft Access Driver (*.mdb)};DSN=" + dsn;
        }
        
        // Pipe Size/Schedule Data
        public enum PipeSchedule
        {
            /// <summary>
            /// _160 is set to 9, leaving 7 and 8 unused, and the following members count up from
            /// there, so _40S is 18 and _80S is 19.
            /// </summary>
            STD=1, _40, XS, _60, _80, XXS, _160=9, _10, _100, _10S, _120, _140, _20, _30, _5S, _40S, _80S
        }

        // Tag Sheet Valve Size
        public enum VSValveSize
        { 
            /// <summary>
            /// Ids are not in size order: 0.5 in is 1, 1.25 in is 21, 0.25 in is 32, 0.125 in is 33
            /// and 38 in is 37. Name the member rather than relying on numeric order.
            /// </summary>
            _0_125=33, _0_25=32, _0_5=1, _0_75=2, _1=3, _1_25=21, _1_5=4,
            _2=5, _2_5=22, _3=6, _4=7, _5=23, _6=8, _8=10, _10=11, _12=12,
            _14=13, _16=14, _18=15, _20=16, _22=24, _24=17, _26=26, _28=25,
            _30=18, _32=27, _34=28, _36=19, _42=29, _48=30, _38=37, _40=34,
            _46=36
        };

        // Tag Sheet Pipe Schedule
        public enum VSPipeSchedule
        { 
            /// <summary>
            /// Agrees with PipeSchedule up to _5S = 17, but here _40S is 19 and _80S is 20, so
            /// those two schedules have different ids in the two enums and a cast from one enum to
            /// the other mislabels them.
            /// </summary>
            STD=1, _40, XS, _60, _80, XXS, _160=9, _10, _100, _10S, _120, _140, _20,
            _30, _5S, _40S = 19, _80S
        }

        // Valve Size
        public enum ValveSize
        {
            /// <summary>
            /// Counts from _0_125 = 1 without gaps, so the same size has a different id than in
            /// VSValveSize: _0_5 is 3 here and 1 there. The reducing sizes continue after _46 = 33,
            /// starting with _3x2 = 34.
            /// </summary>
            _0_125=1, _0_25, _0_5, _0_75, _1, _1_25, _1_5, _2, _2_5, _3, _4, _5,
            _6, _8, _10, _12, _14, _16, _18, _20, _22, _24, _26, _28, _30, _32,
            _34, _36, _42, _48, _38, _40, _46,
            _3x2, _4x3, _6x4, _8x6, _10x6, _10x8, _12x8, _12x10, _16x12, _20x16, _24x16, _24x20
        }

        // Product Brands
        public enum ProductBrand { Belnetor = 1, Ixvavan }
 
        public enum ANSIRatingClass
        {
            /// <summary>
            /// The numbers do not follow pressure order (CL_900 is 12, CL_400 is 35), which is why
            /// CompareANSIRatingClasses orders the classes case by case instead of comparing
            /// integers.
            /// </summary>
            UNDEFINED, CL_150, CL_300, CL_600, CL_900=12, CL_1500, CL_2500, CL_400=35
        }

        public enum PressureType
        {
            /// <summary>
            /// Selects which member of a pressure family ConvertPressureUOM returns.
            /// </summary>
            Gauge = 1,
            Absolute,
            Generic
        }

        /// <summary>
        /// The integer value goes into the ID_TYPE filter of VSIDToCVRID and CVRIDToVSID, so
        /// renumbering these members (ValveModel = 1 through TubeMaterial = 15) changes which rows
        /// those queries match.
        /// </summary>
        public enum IDType { ValveModel=1, Size, TrimType, PipeSchedule, FluidState, UOM, Fluid,
            StationType, ThrottlePlate, FlowType, IxvavanFluid, ProductFamily, SeatType, FailPosition, TubeMaterial }

        public enum FluidState
        {
            /// <summary>
            /// Starts at 1, so default(FluidState) is 0 and matches none of the names; ConvertUnits
            /// treats that 0 like any other non-Gas state.
            /// </summary>
            Gas = 1, Liquid, Steam
        }



        public static bool eq(double a, double b)
        {
            // Absolute difference within TOL: eq(2.0, 2.000000005) is true, eq(2.0, 2.00000002) is
            // false.
            return Math.Abs(a - b) <= CCalcCommon.TOL;
        }
        public static bool lt(double a, double b)
        {
            // Strictly less only when the gap exceeds TOL, so lt(1, 1.000000005) is false while
            // lte(1, 1.000000005) is true; gt and gte mirror this on the other side.
            return (!CCalcCommon.eq(a,b) && a < b);
        }
        public static bool lte(double a, double b)
        {
            return (CCalcCommon.eq(a,b) || a < b);
        }
        public static bool gt(double a, double b)
        {
            return (!CCalcCommon.eq(a,b) && a > b);
        }
        public static bool gte(double a, double b)
        {
            return (CCalcCommon.eq(a,b) || a > b);
        }

        #region Unit converion functions
        /// <summary>
        /// Converts from one unit of measure to another
        /// </summary>
        /// <param name="value">(Out)Value to be converted</param>
        /// <param name="oldUom">Old unit of measure</param>
        /// <param name="newUom">New unit of measure</param>
        /// <param name="invert">Invert the conversion factor</param>
        /// <returns>0 if successful; -1 otherwise</returns>
        public static int ConvertUnits(ref double value, UOM oldUom, UOM newUom, bool invert = false, bool ixvavanFlag = false)
        {
            // Passes UNDEFINED for atmospheric pressure and every density and 0 for specific
            // gravity, so conversions that need those inputs either return -1 (gauge to absolute,
            // cP to cSt) or work with factors built from zeros.
            return ConvertUnits(ref value, oldUom, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, invert, ixvavanFlag);
        }
        public static int ConvertUnits(ref double value, int oldUom, int newUom, bool invert = false, bool ixvavanFlag = false)
        {
            return ConvertUnits(ref value, (UOM)oldUom, (UOM)newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, invert, ixvavanFlag);
        }
        public static int ConvertUnits(ref double value, UOM oldUom, UOM newUom, double atmPress, UOM atmPressUom, double densityActual, UOM densityUom,
                                        double densityStd, UOM densityStdUom, double densityNorm, UOM densityNormUom, double specGrav, bool invert, bool ixvavanFlag = false, FluidState fluidState = default(FluidState))
        {
            // An UNDEFINED unit on either side fails before anything else; this is also what makes
            // the density normalisation below leave an unspecified density untouched.
            if (oldUom == UOM.UNDEFINED || newUom == UOM.UNDEFINED) return -1;
            // The same unit returns success with the value untouched, before any density work.
            // This check also ends the psig-to-psig step when an absolute-to-gauge conversion
            // already targets psig.
            if (oldUom == newUom) return 0;
            // Working copy of the atmospheric pressure that each pressure branch converts in place
            // to the absolute unit it needs, so atmPress itself never changes between branches.
            double absAtmPress = atmPress;

            // used to invert the conversion factor.  1=no inversion, -1=inverted
            double pFact = (invert) ? -1 : 1;

            // set the various densities to lb/ft3 before use
            double densAct = densityActual, densStd = densityStd, densNorm = densityNorm;
            // A density given with UNDEFINED unit fails this step and keeps its number, so it is
            // used as if it were already lb/ft3; only KGM3 is actually converted. The return codes
            // are not checked.
            ConvertUnits(ref densAct, densityUom, UOM.LBFT3);
            ConvertUnits(ref densStd, densityStdUom, UOM.LBFT3);
            ConvertUnits(ref densNorm, densityNormUom, UOM.LBFT3);

            switch (oldUom)
            {
                #region PSIG conversion
                // Gauge to gauge is one factor per unit measured in psi: 14.50377 psi per bar,
                // 14.22334 per kg/cm2, 0.1450377 per kPa and 145.0377 per MPa. Example: 145.0377
                // psig becomes 10 barg.
                case UOM.PSIG:
                    switch (newUom)
                    {
                        case UOM.BARG:
                            value /= 14.50377;
                            break;
                        case UOM.KGCM2G:
                            value /= 14.22334;
                            break;
                        case UOM.KPAG:
                            value /= 0.1450377;
                            break;
                        case UOM.MPAG:
                            value /= 145.0377;
                            break;
                        #region PSIA, KGCM2A, BARA, KPAA, MPAA, ATM Conversions
                        case UOM.PSIA:
                        case UOM.KGCM2A:
                        case UOM.BARA:
                        case UOM.KPAA:
                        case UOM.MPAA:
                        case UOM.ATM:
                            // Gauge to any absolute unit goes through psia: atmPress is brought to
                            // psia and added, then the psia result is converted again. Example:
                            // 100 psig with 14.7 psia gives 114.7 psia, then 114.7 / 14.50377 is
                            // about 7.908 bara. An UNDEFINED atmPress unit fails the first step
                            // and the whole call returns -1.
                            if (ConvertUnits(ref absAtmPress, atmPressUom, UOM.PSIA) == 0)
                            {
                                value += absAtmPress;
                                return ConvertUnits(ref value, UOM.PSIA, newUom);
                            }
                            return -1;
                        #endregion

                        default:
                            { return -1; }
                    }
                    break;
                #endregion
                #region BARG conversion
                // Same layout as the psig branch with bar as the base; kg/cm2 goes through psi as
                // value * 14.50377 / 14.22334, so 1 barg is about 1.0197 kg/cm2-g.
                case UOM.BARG:
                    switch (newUom)
                    {
                        case UOM.PSIG:
                            value *= 14.50377;
                            break;
                        case UOM.KGCM2G:
                            value = value * 14.50377 / 14.22334;
                            break;
                        case UOM.KPAG:
                            value *= 100;
                            break;
                        case UOM.MPAG:
                            value *= 0.1;
                            break;
                        #region PSIA, KGCM2A, BARA, KPAA, MPAA, ATM Conversions
                        case UOM.PSIA:
                        case UOM.KGCM2A:
                        case UOM.BARA:
                        case UOM.KPAA:
                        case UOM.MPAA:
                        case UOM.ATM:
                            // atmPress is expressed in bara before it is added: 1 barg with 14.7
                            // psia adds about 1.0135 and gives about 2.0135 bara, which is then
                            // converted to the requested absolute unit.
                            if (ConvertUnits(ref absAtmPress, atmPressUom, UOM.BARA) == 0)
                            {
                                value += absAtmPress;
                                return ConvertUnits(ref value, UOM.BARA, newUom);
                            }
                            return -1;
                        #endregion
                        default:
                            { return -1; }
                    }
                    break;
                #endregion
                #region KGCM2G conversion
                // Every target goes through psi: 1 kg/cm2-g times 14.22334 gives psig, and that
                // divided again by 0.1450377 gives about 98.07 kPa-g.
                case UOM.KGCM2G:
                    switch (newUom)
                    {
                        case UOM.PSIG:
                            value *= 14.22334;
                            break;
                        case UOM.BARG:
                            value = value * 14.22334 / 14.50377;
                            break;
                        case UOM.KPAG:
                            value = value * 14.22334 / 0.1450377;
                            break;
                        case UOM.MPAG:
                            value = value * 14.22334 / 145.0377;
                            break;
                        #region PSIA, KGCM2A, BARA, KPAA, MPAA, ATM Conversions
                        case UOM.PSIA:
                        case UOM.KGCM2A:
                        case UOM.BARA:
                        case UOM.KPAA:
                        case UOM.MPAA:
                        case UOM.ATM:
                            if (ConvertUnits(ref absAtmPress, atmPressUom, UOM.KGCM2A) == 0)
                            {
                                value += absAtmPress;
                                return ConvertUnits(ref value, UOM.KGCM2A, newUom);
                            }
                            return -1;
                        #endregion
                        default:
                            { return -1; }
                    }
                    break;
                #endregion
                #region KPAG conversion
                // 1 kPa-g is 0.1450377 psig; 1000 kPa-g is 10 barg and 1 MPa-g.
                case UOM.KPAG:
                    switch (newUom)
                    {
                        case UOM.PSIG:
                            value *= 0.1450377;
                            break;
                        case UOM.BARG:
                            value /= 100;
                            break;
                        case UOM.KGCM2G:
                            value = value * 0.1450377 / 14.22334;
                            break;
                        case UOM.MPAG:
                            value /= 1000;
                            break;
                        #region PSIA, KGCM2A, BARA, KPAA, MPAA, ATM Conversions
                        case UOM.PSIA:
                        case UOM.KGCM2A:
                        case UOM.BARA:
                        case UOM.KPAA:
                        case UOM.MPAA:
                        case UOM.ATM:
                            if (ConvertUnits(ref absAtmPress, atmPressUom, UOM.KPAA) == 0)
                            {
                                value += absAtmPress;
                                return ConvertUnits(ref value, UOM.KPAA, newUom);
                            }
                            return -1;
                        #endregion
                        default:
                            { return -1; }
                    }
                    break;
                #endregion
                #region MPAG conversion
                // Dividing by 0.1 multiplies by 10, so 1.5 MPa-g gives 15 barg and 1500 kPa-g.
                case UOM.MPAG:
                    switch (newUom)
                    {
                        case UOM.PSIG:
                            value *= 145.0377;
                            break;
                        case UOM.BARG:
                            value /= 0.1;
                            break;
                        case UOM.KGCM2G:
                            value = value * 145.0377 / 14.22334;
                            break;
                        case UOM.KPAG:
                            value *= 1000;
                            break;

                        #region PSIA, KGCM2A, BARA, KPAA, MPAA, ATM Conversions
                        case UOM.PSIA:
                        case UOM.KGCM2A:
                        case UOM.BARA:
                        case UOM.KPAA:
                        case UOM.MPAA:
                        case UOM.ATM:
                            if (ConvertUnits(ref absAtmPress, atmPressUom, UOM.MPAA) == 0)
                            {
                                value += absAtmPress;
                                return ConvertUnits(ref value, UOM.MPAA, newUom);
                            }
                            return -1;
                        #endregion
                        default:
                            { return -1; }
                    }
                    break;
                #endregion
                #region PSIA conversion
                // Absolute to absolute reuses the gauge factors and adds atm at 14.6959 psi:
                // 29.3918 psia is 2 atm.
                case UOM.PSIA:
                    switch (newUom)
                    {
                        case UOM.BARA:
                            value /= 14.50377;
                            break;
                        case UOM.KGCM2A:
                            value /= 14.22334;
                            break;
                        case UOM.KPAA:
                            value /= 0.1450377;
                            break;
                        case UOM.MPAA:
                            value /= 145.0377;
                            break;
                        case UOM.ATM:
                            value /= 14.6959;
                            break;
                        #region PSIG, KPAG, BARG, KGCM2G, MPAG Conversions
                        case UOM.PSIG:
                        case UOM.KGCM2G:
                        case UOM.BARG:
                        case UOM.KPAG:
                        case UOM.MPAG:
                            // Absolute to gauge subtracts atmPress in psia, then converts from
                            // psig: 114.7 psia with 14.7 psia gives 100 psig, and for barg 100 /
                            // 14.50377 is about 6.895 barg.
                            if (ConvertUnits(ref absAtmPress, atmPressUom, UOM.PSIA) == 0)
                            {
                                value -= absAtmPress;
                                return ConvertUnits(ref value, UOM.PSIG, newUom);
                            }
                            return -1;
                        #endregion
                        default:
                            { return -1; }
                    }
                    break;
                #endregion
                #region BARA conversion
                // Bar base for absolute units: 1 bara gives 14.50377 psia, 100 kPa-a and about
                // 0.98693 atm.
                case UOM.BARA:
                    switch (newUom)
                    {
                        case UOM.PSIA:
                            value *= 14.50377;
                            break;
                        case UOM.KGCM2A:
                            value = value * 14.50377 / 14.22334;
                            break;
                        case UOM.KPAA:
                            value *= 100;
                            break;
                        case UOM.MPAA:
                            value *= 0.1;
                            break;
                        case UOM.ATM:
                            value *= 0.9869262855626398;
                            break;
                        #region PSIG, KPAG, BARG, KGCM2G, MPAG Conversions
                        case UOM.PSIG:
                        case UOM.KGCM2G:
                        case UOM.BARG:
                        case UOM.KPAG:
                        case UOM.MPAG:
                            if (ConvertUnits(ref absAtmPress, atmPressUom, UOM.BARA) == 0)
                            {
                                // atmPress, converted to bara, is subtracted before the bar-g
                                // result is converted on to the requested gauge unit.
                                value -= absAtmPress;
                                return ConvertUnits(ref value, UOM.BARG, newUom);
                            }
                            return -1;
                        #endregion
                        default:
                            {
                                return -1;
                            }
                    }
                    break;
                #endregion
                #region KGCM2A conversion
                // Like the kg/cm2-g branch, every absolute target goes through psi; 1 kg/cm2-a is
                // 14.22334 psia.
                case UOM.KGCM2A:
                    switch (newUom)
                    {
                        case UOM.PSIA:
                            value *= 14.22334;
                            break;
                        case UOM.BARA:
                            value = value * 14.22334 / 14.50377;
                            break;
                        case UOM.KPAA:
                            value = value * 14.22334 / 0.1450377;
                            break;
                        case UOM.MPAA:
                            value = value * 14.22334 / 145.0377;
                            break;
                        case UOM.ATM:
                            value *= (0.9678440925700366);
                            break;
                        #region PSIG, KPAG, BARG, KGCM2G, MPAG Conversions
                        case UOM.PSIG:
                        case UOM.KGCM2G:
                        case UOM.BARG:
                        case UOM.KPAG:
                        case UOM.MPAG:
                            if (ConvertUnits(ref absAtmPress, atmPressUom, UOM.KGCM2A) == 0)
                            {
                                value -= absAtmPress;
                                return ConvertUnits(ref value, UOM.KGCM2G, newUom);
                            }
                            return -1;
                        #endregion
                        default:
                            { return -1; }
                    }
                    break;
                #endregion
                #region KPAA conversion
                // The atm factor is one hundredth of the bar-to-atm factor, so 101.325 kPa-a is
                // about 1 atm.
                case UOM.KPAA:
                    switch (newUom)
                    {
                        case UOM.PSIA:
                            value *= 0.1450377;
                            break;
                        case UOM.BARA:
                            value /= 100;
                            break;
                        case UOM.KGCM2A:
                            value = value * 0.1450377 / 14.22334;
                            break;
                        case UOM.MPAA:
                            value /= 1000;
                            break;
                        case UOM.ATM:
                            value *= 0.009869262855626398;
                            break;
                        #region PSIG, KPAG, BARG, KGCM2G, MPAG Conversions
                        case UOM.PSIG:
                        case UOM.KGCM2G:
                        case UOM.BARG:
                        case UOM.KPAG:
                        case UOM.MPAG:
                            if (ConvertUnits(ref absAtmPress, atmPressUom, UOM.KPAA) == 0)
                            {
                                value -= absAtmPress;
                                return ConvertUnits(ref value, UOM.KPAG, newUom);
                            }
                            return -1;
                        #endregion
                        default:
                            { return -1; }
                    }
                    break;
                #endregion
                #region MPAA conversion
                // 1 MPa-a is 10 bara, 1000 kPa-a and 145.0377 psia.
                case UOM.MPAA:
                    switch (newUom)
                    {
                        case UOM.PSIA:
                            value *= 145.0377;
                            break;
                        case UOM.BARA:
                            value /= 0.1;
                            break;
                        case UOM.KGCM2A:
                            value = value * 145.0377 / 14.22334;
                            break;
                        case UOM.KPAA:
                            value *= 1000;
                            break;
                        case UOM.ATM:
                            value *= 9.869262855626399;
                            break;
                        #region PSIG, KPAG, BARG, KGCM2G, MPAG Conversions
                        case UOM.PSIG:
                        case UOM.KGCM2G:
                        case UOM.BARG:
                        case UOM.KPAG:
                        case UOM.MPAG:
                            if (ConvertUnits(ref absAtmPress, atmPressUom, UOM.MPAA) == 0)
                            {
                                value -= absAtmPress;
                                return ConvertUnits(ref value, UOM.MPAG, newUom);
                            }
                            return -1;
                        #endregion
                        default:
                            { return -1; }
                    }
                    break;
                #endregion
                #region ATM conversion
                // Atm to psia multiplies by 14.6959, the same number the psia branch divides by,
                // so psia to atm and back returns the starting value.
                case UOM.ATM:
                    switch (newUom)
                    {
                        case UOM.PSIA:
                            value *= 14.6959;
                            break;
                        case UOM.BARA:
                            value *= 1.0132469006334215;
                            break;
                        case UOM.KGCM2A:
                            value *= 1.0332242637805185;
                            break;
                        case UOM.KPAA:
                            value *= 101.32469006334216;
                            break;
                        case UOM.MPAA:
                            value *= 0.10132469006334215;
                            break;
                        #region PSIG, KPAG, BARG, KGCM2G, MPAG Conversions
                        case UOM.PSIG:
                        case UOM.KGCM2G:
                        case UOM.BARG:
                        case UOM.KPAG:
                        case UOM.MPAG:
                            // Both the value and atmPress are first brought to psia, the
                            // difference is taken as psig and then converted on: 2 atm with
                            // 14.6959 psia gives 14.6959 psig.
                            if (ConvertUnits(ref absAtmPress, atmPressUom, UOM.PSIA) == 0
                                    && ConvertUnits(ref value, UOM.ATM, UOM.PSIA) == 0)
                            {
                                value -= absAtmPress;
                                return ConvertUnits(ref value, UOM.PSIG, newUom);
                            }
                            return -1;
                        #endregion
                        default:
                            { return -1; }
                    }
                    break;
                #endregion
                #region PSI conversion
                // Generic pressure units, neither gauge nor absolute. The divisors are raised to
                // pFact so the same table also converts back to psi: with invert true, 'value /=
                // 14.22334^-1' multiplies a kg/cm2 value by 14.22334.
                case UOM.PSI:
                    switch (newUom)
                    {
                        case UOM.KGCM2:
                            value /= Math.Pow(14.22334, pFact);
                            break;
                        case UOM.BAR:
                            value /= Math.Pow(14.50377, pFact);
                            break;
                        case UOM.KPA:
                            value /= Math.Pow(0.1450377, pFact);
                            break;
                        case UOM.MPA:
                            value /= Math.Pow(145.0377, pFact);
                            break;
                        default:
                            {
                                return -1;
                            }
                    }
                    break;
                #endregion
                #region KGCM2, BAR, KPA, MPA conversions
                case UOM.KGCM2:
                case UOM.BAR:
                case UOM.KPA:
                case UOM.MPA:
                    // Generic units other than psi go through psi in two steps: the inverted call
                    // turns oldUom into psi, the second turns psi into newUom. Example: 1 kg/cm2
                    // to bar gives 14.22334 psi, then / 14.50377 is about 0.98067 bar. A newUom of
                    // PSI finishes at the equality check of the second call.
                    if (ConvertUnits(ref value, UOM.PSI, oldUom, true) == 0)
                    {
                        return ConvertUnits(ref value, UOM.PSI, newUom);
                    }
                    return -1;
                #endregion
                #region DEGF conversion
                // Kelvin adds 273 to Celsius and Rankine adds 460 to Fahrenheit: 212 deg F gives
                // 100 deg C, 373 K and 672 deg R.
                case UOM.DEGF:
                    switch (newUom)
                    {
                        case UOM.DEGC:
                            value = (value - 32) / 1.8;
                            break;
                        case UOM.DEGK:
                            value = ((value - 32) / 1.8) + 273;
                            break;
                        case UOM.DEGR:
                            value += 460;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region DEGC conversion
                case UOM.DEGC:
                    switch (newUom)
                    {
                        case UOM.DEGF:
                            // Rankine here is value * 1.8 + 492, so 100 deg C gives 672 deg R, the
                            // same as going through 212 deg F.
                            value = (value*1.8) + 32;
                            break;
                        case UOM.DEGK:
                            value += 273;
                            break;
                        case UOM.DEGR:
                            value = (value * 1.8) + 492;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region DEGK conversion
                case UOM.DEGK:
                    switch (newUom)
                    {
                        case UOM.DEGF:
                            // Kelvin is first shifted by 273 to Celsius: 373 K gives 212 deg F and
                            // 672 deg R.
                            value = ((value - 273) * 1.8) + 32;
                            break;
                        case UOM.DEGC:
                            value -= 273;
                            break;
                        case UOM.DEGR:
                            value = ((value - 273) * 1.8) + 492;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region DEGR conversion
                case UOM.DEGR:
                    switch (newUom)
                    {
                        case UOM.DEGF:
                            // Rankine to Fahrenheit subtracts 460 and to Celsius subtracts 492
                            // before dividing by 1.8, so 672 deg R gives 212 deg F and 100 deg C.
                            value -= 460;
                            break;
                        case UOM.DEGC:
                            value = (value - 492) / 1.8;
                            break;
                        case UOM.DEGK:
                            value = ((value - 492) / 1.8) + 273;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region LBFT3 conversion
                case UOM.LBFT3:
                    // Density converts only to the other density unit: 1 lb/ft3 is 16.0185 kg/m3.
                    // The density normalisation at the top of this method relies on this pair.
                    if (newUom == UOM.KGM3)
                    {
                        value *= 16.0185;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region KGM3 conversion
                case UOM.KGM3:
                    if (newUom == UOM.LBFT3)
                    {
                        value /= 16.0185;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region IN2 conversion
                case UOM.IN2:
                    switch(newUom)
                    {
                        // 6.4516 cm2 and 645.16 mm2 per square inch; 144 in2 make 1 ft2, which is
                        // 144 * 0.00064516 = 0.09290304 m2.
                        case UOM.CM2:
                            value *= 6.4516;
                            break;
                        case UOM.MM2:
                            value *= 645.16;
                            break;
                        case UOM.FT2:
                            value /= 144;
                            break;
                        case UOM.M2:
                            value *= 0.00064516;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region CM2 conversion
                case UOM.CM2:
                    switch(newUom)
                    {
                        case UOM.IN2:
                            value /= 6.4516;
                            break;
                        case UOM.MM2:
                            value *= 100;
                            break;
                        case UOM.FT2:
                            // Square feet go through square inches: 929.0304 cm2 / 6.4516 / 144
                            // gives 1 ft2.
                            value = value / 6.4516 / 144;
                            break;
                        case UOM.M2:
                            value *= 0.0001;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region MM2 conversion
                case UOM.MM2:
                    switch(newUom)
                    {
                        case UOM.IN2:
                            value /= 645.16;
                            break;
                        case UOM.CM2:
                            value /= 100;
                            break;
                        case UOM.FT2:
                            value = value / 645.16 / 144;
                            break;
                        case UOM.M2:
                            value *= 0.000001;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region FT2 conversion
                case UOM.FT2:
                    switch(newUom)
                    {
                        case UOM.IN2:
                            value *= 144;
                            break;
                        case UOM.CM2:
                            value = value * 144 * 6.4516;
                            break;
                        case UOM.MM2:
                            value = value * 144 * 645.16;
                            break;
                        case UOM.M2:
                            value = value * 144 * 0.00064516;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region M2 conversion
                case UOM.M2:
                    switch(newUom)
                    {
                        case UOM.IN2:
                            value /= 0.00064516;
                            break;
                        case UOM.CM2:
                            value /= 0.0001;
                            break;
                        case UOM.MM2:
                            value /= 0.000001;
                            break;
                        case UOM.FT2:
                            // Square metres to square feet divide by 144 and then by 0.00064516,
                            // so 1 m2 is about 10.764 ft2.
                            value = value / 144 / 0.00064516;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region FT conversion
                case UOM.FT:
                    switch (newUom)
                    {
                        case UOM.IN:
                            // Lengths convert directly with factors built on 0.3048 m per foot and
                            // 0.0254 m per inch; no hub unit is involved.
                            value *= 12;
                            break;
                        case UOM.M:
                            value *= 0.3048;
                            break;
                        case UOM.CM:
                            value *= 30.48;
                            break;
                        case UOM.MM:
                            value *= 304.8;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region IN conversion
                case UOM.IN:
                    switch (newUom)
                    {
                        case UOM.FT:
                            value /= 12;
                            break;
                        case UOM.M:
                            value *= 0.0254;
                            break;
                        case UOM.CM:
                            value *= 2.54;
                            break;
                        case UOM.MM:
                            value *= 25.4;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region M conversion
                case UOM.M:
                    switch (newUom)
                    {
                        case UOM.FT:
                            value /= 0.3048;
                            break;
                        case UOM.IN:
                            value /= 0.0254;
                            break;
                        case UOM.CM:
                            value *= 100;
                            break;
                        case UOM.MM:
                            value *= 1000;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region CM conversion
                case UOM.CM:
                    switch (newUom)
                    {
                        case UOM.FT:
                            value /= 30.48;
                            break;
                        case UOM.IN:
                            value /= 2.54;
                            break;
                        case UOM.M:
                            value /= 100;
                            break;
                        case UOM.MM:
                            value *= 10;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region MM conversion
                case UOM.MM:
                    switch (newUom)
                    {
                        case UOM.FT:
                            value /= 304.8;
                            break;
                        case UOM.IN:
                            value /= 25.4;
                            break;
                        case UOM.M:
                            value /= 1000;
                            break;
                        case UOM.CM:
                            value /= 10;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region BTULB conversion
                case UOM.BTULB:
                    if (newUom == UOM.CALGM)
                    {
                        // Btu/lb to cal/g divides by 1.8: 180 Btu/lb gives 100 cal/g.
                        value /= 1.8;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region CALGM conversion
                case UOM.CALGM:
                    if (newUom == UOM.BTULB)
                    {
                        value *= 1.8;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region FT3LB conversion
                case UOM.FT3LB:
                    if (newUom == UOM.M3KG)
                    {
                        // Specific volume uses the density factor the other way round: 16.0185
                        // ft3/lb is 1 m3/kg.
                        value /= 16.0185;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region M3KG conversion
                case UOM.M3KG:
                    if (newUom == UOM.FT3LB)
                    {
                        value *= 16.0185;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region CP conversion
                case UOM.CP:
                    switch (newUom)
                    {
                        case UOM.SSU:
                            // Dynamic to kinematic viscosity divides by specGrav, which must
                            // exceed zero by more than TOL or the call returns -1. Example: 2 cP
                            // at SG 0.8 gives 2.5 cSt, and 2 / 0.22047 / 0.8 gives about 11.34
                            // SSU.
                            if (lte(specGrav, 0))
                            {
                                return -1;
                            }

                            value = value / 0.22047 / specGrav;
                            break;
                        case UOM.CST:
                            if (lte(specGrav, 0))
                            {
                                return -1;
                            }

                            value /= specGrav;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region SSU conversion
                case UOM.SSU:
                    switch (newUom)
                    {
                        case UOM.CP:
                            if (lte(specGrav, 0))
                            {
                                return -1;
                            }

                            value = value * 0.22047 * specGrav;
                            break;
                        case UOM.CST:
                            // SSU to cSt needs no specific gravity: 100 SSU times 0.22047 is
                            // 22.047 cSt. Only the route to cP checks specGrav.
                            value *= 0.22047;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region CST conversion
                case UOM.CST:
                    switch (newUom) 
                    {
                        case UOM.CP:
                            if (lte(specGrav, 0))
                            {
                                return -1;
                            }

                            value *= specGrav;
                            break;
                        case UOM.SSU:
                            // The inverse of the SSU factor: 22.047 cSt gives 100 SSU.
                            value /= 0.22047;
                            break;
                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region SCFH conversion
                case UOM.SCFH:
                    // SCFH is the hub for gas flow: each gas volume or mass unit is defined here
                    // as a factor from scfh, and other gas units reach each other by inverting
                    // their own factor into scfh first. Without ixvavanFlag, mass units multiply
                    // by standard density in lb/ft3, actual-volume units divide by actual over
                    // standard density, and normal-volume units multiply by standard over normal
                    // density; with it, fixed numbers combined with specGrav replace the
                    // densities.
                    switch (newUom)
                    {
                        case UOM.SCFM:
                            // 3600 scfh is 60 scfm (divide by 60) and 86400 scfd (times 24); with
                            // pFact -1 the same lines turn 60 scfm back into 3600 scfh.
                            value /= Math.Pow(60, pFact);
                            break;
                        case UOM.SCFD:
                            value *= Math.Pow(24, pFact);
                            break;
                        case UOM.MSCFH:
                            value /= Math.Pow(1000, pFact);
                            break;
                        case UOM.MSCFD:
                            value *= Math.Pow((0.0240), pFact);
                            break;
                        case UOM.SM3HR:
                            value /= Math.Pow(35.314, pFact);
                            break;
                        case UOM.NM3HR:
                            // Without ixvavanFlag the 35.314 ft3 per m3 is scaled by standard over
                            // normal density: with both at 0.0764 lb/ft3, 35314 scfh gives 1000
                            // Nm3/hr.
                            value *= (ixvavanFlag) ? 1 / Math.Pow(37, pFact) : Math.Pow((densStd / densNorm / 35.314), pFact);
                            break;
                        case UOM.SM3D:
                            value *= Math.Pow((0.67961714900606), pFact);
                            break;
                        case UOM.NM3D:
                            value *= (ixvavanFlag) ? Math.Pow(24.0 / 37, pFact) : Math.Pow((densStd / densNorm * 0.67961714900606), pFact);
                            break;
                        case UOM.ACFM:
                            // Actual flow divides standard flow by actual over standard density
                            // times 60: 6000 scfh with standard density 0.0764 and actual density
                            // 0.764 lb/ft3 gives 6000 / (10 * 60) = 10 acfm.
                            value /= (ixvavanFlag) ? Math.Pow(specGrav * 60, pFact) : Math.Pow((densAct / densStd * 60), pFact);
                            break;
                        case UOM.ACFH:
                            value /= (ixvavanFlag) ? Math.Pow(specGrav, pFact) : Math.Pow((densAct / densStd), pFact);
                            break;
                        case UOM.M3HR:
                            value /= (ixvavanFlag) ? Math.Pow(specGrav * 35.314, pFact) : Math.Pow((densAct / densStd * 35.314), pFact);
                            break;
                        case UOM.M3D:
                            value /= (ixvavanFlag) ? Math.Pow(specGrav * 35.314 / 24, pFact) : Math.Pow((densAct / densStd * 35.314 / 24), pFact);
                            break;
                        case UOM.LBPS:
                            // Mass flow on the density route is scfh times standard density in
                            // lb/ft3, divided by 3600 for seconds: 1000 scfh at 0.0764 lb/ft3 is
                            // 76.4 lb/hr, or about 0.02122 lb/s. The ixvavanFlag route divides by
                            // a fixed number over specGrav instead.
                            value *= (ixvavanFlag) ? 1 / Math.Pow(47160 / specGrav, pFact) : Math.Pow(densStd / 3600, pFact);
                            break;
                        case UOM.LBPM:
                            value *= (ixvavanFlag) ? 1 / Math.Pow(786 / specGrav, pFact) : Math.Pow(densStd / 60, pFact);
                            break;
                        case UOM.LBHR:
                            value *= (ixvavanFlag) ? 1 / Math.Pow(13.1/specGrav , pFact) : Math.Pow(densStd, pFact);
                            break;
                        case UOM.MMSCFH:
                            value /= Math.Pow(1000000, pFact);
                            break;
                        case UOM.MMSCFD:
                            value *= Math.Pow((0.000024), pFact);
                            break;
                        case UOM.KGPS:
                            value *= (ixvavanFlag) ? 1 / Math.Pow(103752 / specGrav, pFact) : Math.Pow(densStd * 0.4536 / 3600, pFact);
                            break;
                        case UOM.KGHR:
                            // Kilogram units reuse 0.4536 kg per lb: 1000 scfh at 0.0764 lb/ft3 is
                            // 76.4 lb/hr, about 34.66 kg/hr.
                            value *= (ixvavanFlag) ? 1 / Math.Pow(28.82 / specGrav, pFact) : Math.Pow(densStd * 0.4536, pFact);
                            break;
                        case UOM.TPH:
                            // Tonne units add a further division by 1000, and the per-day unit
                            // multiplies by 24 on the density route or divides by 24 inside the
                            // inverted divisor on the ixvavanFlag route.
                            value *= (ixvavanFlag) ? 1 / Math.Pow(28.82 / specGrav * 1000, pFact) : Math.Pow(densStd * 0.4536 / 1000, pFact);
                            break;
                        case UOM.TPD:
                            value *= (ixvavanFlag) ? 1 / Math.Pow(28.82 / specGrav * 1000 / 24, pFact) : Math.Pow(densStd * 0.4536 / 1000 * 24, pFact);
                            break;

                        default:
                            return -1;
                    }
                    break;
                #endregion
                #region SM3HR, SCFM, NM3HR, MSCFD, SCFD, MSCFH, NM3D, SM3D, MMSCFD, MMSCFH, ACFM, ACFH conversion
                case UOM.SM3HR:
                case UOM.SCFM:
                case UOM.NM3HR:
                case UOM.MSCFD:
                case UOM.SCFD:
                case UOM.MSCFH:
                case UOM.NM3D:
                case UOM.SM3D:
                case UOM.MMSCFD:
                case UOM.MMSCFH:
                case UOM.ACFM:
                case UOM.ACFH:
                    // Any gas unit other than scfh is first inverted into scfh (invert raises its
                    // factor to -1), then converted out. The densities are already in lb/ft3 and
                    // are passed with that unit, so the nested calls stop at the equality check
                    // instead of converting them again. Example: 60 scfm becomes 3600 scfh, then
                    // 3.6 Mscfh.
                    if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                    {
                        return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                    }
                    else
                    {
                        return -1;
                    }
                #endregion
                #region GPM conversion
                case UOM.GPM:
                    // GPM is the liquid hub, like SCFH for gas: each liquid volume unit is one
                    // factor from gpm, and mass units come from 500 * specGrav lb/hr or 226.8 *
                    // specGrav kg/hr per gpm. Example: 1 gpm at SG 1 is 500 lb/hr, about 3.785 l/m
                    // and about 0.2271 m3/hr.
                    switch (newUom)
                    {
                        case UOM.LPM:
                            value /= Math.Pow((0.26417), pFact);
                            break;
                        case UOM.LPH:
                            value /= Math.Pow((0.0044028700000000), pFact);
                            break;
                        case UOM.LBHR:
                            value *= Math.Pow((500 * specGrav), pFact);
                            break;
                        case UOM.LBPM:
                            value *= Math.Pow((500 * specGrav / 60), pFact);
                            break;
                        case UOM.LBPS:
                            value *= Math.Pow((500 * specGrav / 3600), pFact);
                            break;
                        case UOM.KGHR:
                            value *= Math.Pow((226.8 * specGrav), pFact);
                            break;
                        case UOM.KGPS:
                            value *= Math.Pow((226.8 * specGrav / 3600), pFact);
                            break;
                        case UOM.FT3M:
                            value /= Math.Pow((7.4805), pFact);
                            break;
                        case UOM.FT3PH:
                            value /= Math.Pow((0.1246750000000), pFact);
                            break;
                        case UOM.M3HR:
                            value /= Math.Pow((4.402900000000), pFact);
                            break;
                        case UOM.M3D:
                            value /= Math.Pow((0.183452814), pFact);
                            break;
                        case UOM.BOPD:
                            value /= Math.Pow((0.029166700000), pFact);
                            break;
                        case UOM.BBLH:
                            value /= Math.Pow((0.7000), pFact);
                            break;
                        case UOM.TPH:
                            value *= Math.Pow((226.8 * specGrav / 1000), pFact);
                            break;
                        case UOM.TPD:
                            value *= Math.Pow((226.8 * specGrav / 1000 * 24), pFact);
                            break;
                        default:
                            {
                                return -1;
                            }
                    }
                    break;
                #endregion
                #region LPM, FT3M, LPH, BOPD, FT3PH, BBLH conversion
                case UOM.LPM:
                case UOM.FT3M:
                case UOM.LPH:
                case UOM.BOPD:
                case UOM.FT3PH:
                case UOM.BBLH:
                    // Other liquid volume units go through gpm in two steps: 3.785 l/m times
                    // 0.26417 is about 1 gpm, which is then about 0.2271 m3/hr.
                    if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                    {
                        return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                    }
                    else
                    {
                        return -1;
                    }
                #endregion
                #region M3HR, M3D conversion
                case UOM.M3HR:
                case UOM.M3D:
                    // m3/hr and m3/d belong to both hubs, so fluidState picks the route: Gas goes
                    // through scfh with the densities, and anything else, default(FluidState)
                    // included, goes through gpm with specGrav. On the liquid route 1 m3/hr
                    // becomes 4.4029 gpm.
                    if (fluidState == FluidState.Gas)
                    {
                        if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                        {
                            return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                        {
                            return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                        }
                        else
                        {
                            return -1;
                        }
                    }
                #endregion
                #region LBHR conversion
                case UOM.LBHR:
                    // Mass flow to mass flow uses fixed factors. A gas target is reached by
                    // inverting the scfh factor for lb/hr and a liquid target by inverting the gpm
                    // factor. Example: 76.4 lb/hr with standard density 0.0764 lb/ft3 is 1000
                    // scfh, or about 16.67 scfm; 500 lb/hr at SG 1 is 1 gpm.
                    switch (newUom)
                    {
                        // each of these require the same treatment as this current unit of LBHR
                        case UOM.LBHR:
                        case UOM.PSIG:
                        case UOM.PSIA:
                        case UOM.PSI:
                        case UOM.IN:
                        case UOM.MM:
                        case UOM.CM:
                        case UOM.DEG:
                        case UOM.NM:
                        case UOM.INLB:
                        case UOM.KGCM2:
                        case UOM.BAR:
                        case UOM.KPA:
                        case UOM.MPA:
                            break;
                        case UOM.LBPM:
                            value /= 60;
                            break;
                        case UOM.LBPS:
                            value /= 3600;
                            break;
                        case UOM.KGHR:
                            value *= 0.4536;
                            break;
                        case UOM.KGPS:
                            // 0.000126 is 0.4536 / 3600, so 3600 lb/hr gives 0.4536 kg/s.
                            value *= 0.000126;
                            break;
                        case UOM.TPH:
                            value *= 0.0004536;
                            break;
                        case UOM.TPD:
                            // The factor is 0.4536 / 1000 * 24, so 1000 lb/hr gives 10.8864 t/d.
                            value *= 0.010886400000000001;
                            break;
                        #region SM3HR, SCFM, NM3HR, MSCFD, SCFH, SCFD, MSCFH, NM3D, SM3D, MMSCFD, MMSCFH, ACFM, ACFH conversion
                        case UOM.SM3HR:
                        case UOM.SCFM:
                        case UOM.NM3HR:
                        case UOM.MSCFD:
                        case UOM.SCFH:
                        case UOM.SCFD:
                        case UOM.MSCFH:
                        case UOM.NM3D:
                        case UOM.SM3D:
                        case UOM.MMSCFD:
                        case UOM.MMSCFH:
                        case UOM.ACFM:
                        case UOM.ACFH:
                            // Here oldUom is LBHR, so the inverted call divides by standard
                            // density, or applies the ixvavanFlag factor the other way round, to
                            // reach scfh.
                            if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region GPM, LPM, FT3M, LPH, BOPD, FT3PH, BBLH conversion
                        case UOM.GPM:
                        case UOM.LPM:
                        case UOM.FT3M:
                        case UOM.LPH:
                        case UOM.BOPD:
                        case UOM.FT3PH:
                        case UOM.BBLH:
                            if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region M3HR, M3D conversion
                        case UOM.M3HR:
                        case UOM.M3D:
                            // Same fluidState split as the stand-alone M3HR and M3D case: Gas goes
                            // through scfh, anything else through gpm.
                            if (fluidState == FluidState.Gas)
                            {
                                if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                            else
                            {
                                if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                        #endregion
                    }
                 break;
                #endregion
                #region LBPM conversion
                case UOM.LBPM:
                    // Same layout as the lb/hr branch with per-minute factors: 1 lb/min is 60
                    // lb/hr and 27.216 kg/hr, which is 60 * 0.4536.
                    switch (newUom)
                    {
                        // each of these require the same treatment as this current unit of LBPM
                        case UOM.PSIG:
                        case UOM.PSIA:
                        case UOM.PSI:
                        case UOM.LBPM:
                        case UOM.IN:
                        case UOM.MM:
                        case UOM.CM:
                        case UOM.DEG:
                        case UOM.NM:
                        case UOM.INLB:
                        case UOM.KGCM2:
                        case UOM.BAR:
                        case UOM.KPA:
                        case UOM.MPA:
                            break;
                         case UOM.LBHR:
                            value *= 60;
                            break;
                        case UOM.LBPS:
                            value /= 60;
                            break;
                        case UOM.KGHR:
                            value *= 27.216;
                            break;
                        case UOM.KGPS:
                            value *= 0.00756;
                            break;
                        case UOM.TPH:
                            value *= .027216;
                            break;
                        case UOM.TPD:
                            value *= .653184;
                            break;

                        #region SM3HR, SCFM, NM3HR, MSCFD, SCFH, SCFD, MSCFH, NM3D, SM3D, MMSCFD, MMSCFH, ACFM, ACFH conversion
                        case UOM.SM3HR:
                        case UOM.SCFM:
                        case UOM.NM3HR:
                        case UOM.MSCFD:
                        case UOM.SCFH:
                        case UOM.SCFD:
                        case UOM.MSCFH:
                        case UOM.NM3D:
                        case UOM.SM3D:
                        case UOM.MMSCFD:
                        case UOM.MMSCFH:
                        case UOM.ACFM:
                        case UOM.ACFH:
                            if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region GPM, LPM, FT3M, LPH, BOPD, FT3PH, BBLH conversion
                        case UOM.GPM:
                        case UOM.LPM:
                        case UOM.FT3M:
                        case UOM.LPH:
                        case UOM.BOPD:
                        case UOM.FT3PH:
                        case UOM.BBLH:
                            if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region M3HR, M3D conversion
                        case UOM.M3HR:
                        case UOM.M3D:
                            if (fluidState == FluidState.Gas)
                            {
                                if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                            else
                            {
                                if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                        #endregion
                    }
                 break;
                #endregion
                #region LBPS conversion
                case UOM.LBPS:
                    // 1 lb/s is 3600 lb/hr and 1632.96 kg/hr, which is 3600 * 0.4536.
                    switch (newUom)
                    {
                        // each of these require the same treatment as this current unit of LBPS
                        case UOM.PSIG:
                        case UOM.PSIA:
                        case UOM.PSI:
                        case UOM.LBPS:
                        case UOM.IN:
                        case UOM.MM:
                        case UOM.CM:
                        case UOM.DEG:
                        case UOM.NM:
                        case UOM.INLB:
                        case UOM.KGCM2:
                        case UOM.BAR:
                        case UOM.KPA:
                        case UOM.MPA:
                            break;
                        case UOM.LBHR:
                            value *= 3600;
                            break;
                        case UOM.LBPM:
                            value *= 60;
                            break;
                        case UOM.KGHR:
                            value *= 1632.96;
                            break;
                        case UOM.KGPS:
                            value *= 0.4536;
                            break;
                        case UOM.TPH:
                            value *= 1.63296;
                            break;
                        case UOM.TPD:
                            value *= 39.19104;
                            break;
                        #region SM3HR, SCFM, NM3HR, MSCFD, SCFH, SCFD, MSCFH, NM3D, SM3D, MMSCFD, MMSCFH, ACFM, ACFH conversion
                        case UOM.SM3HR:
                        case UOM.SCFM:
                        case UOM.NM3HR:
                        case UOM.MSCFD:
                        case UOM.SCFH:
                        case UOM.SCFD:
                        case UOM.MSCFH:
                        case UOM.NM3D:
                        case UOM.SM3D:
                        case UOM.MMSCFD:
                        case UOM.MMSCFH:
                        case UOM.ACFM:
                        case UOM.ACFH:
                            if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region GPM, LPM, FT3M, LPH, BOPD, FT3PH, BBLH conversion
                        case UOM.GPM:
                        case UOM.LPM:
                        case UOM.FT3M:
                        case UOM.LPH:
                        case UOM.BOPD:
                        case UOM.FT3PH:
                        case UOM.BBLH:
                            if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region M3HR, M3D conversion
                        case UOM.M3HR:
                        case UOM.M3D:
                            if (fluidState == FluidState.Gas)
                            {
                                if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                            else
                            {
                                if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                        #endregion
                    }
                    break;
                #endregion
                #region KGHR conversion
                case UOM.KGHR:
                    // Factors are the inverses of the pound branches: 45.36 kg/hr is 100 lb/hr,
                    // and 24 kg/hr times 0.024 is 0.576 t/d.
                    switch (newUom)
                    {
                        // each of these require the same treatment as this current unit of KGHR
                        case UOM.PSIG:
                        case UOM.PSIA:
                        case UOM.PSI:
                        case UOM.KGHR:
                        case UOM.IN:
                        case UOM.MM:
                        case UOM.CM:
                        case UOM.DEG:
                        case UOM.NM:
                        case UOM.INLB:
                        case UOM.KGCM2:
                        case UOM.BAR:
                        case UOM.KPA:
                        case UOM.MPA:
                            break;
                        case UOM.LBHR:
                            value /= .4536;
                            break;
                        case UOM.LBPM:
                            value /= 27.216;
                            break;
                        case UOM.LBPS:
                            value /= 1632.96;
                            break;
                        case UOM.KGPS:
                            value /= 3600;
                            break;
                        case UOM.TPH:
                            value /= 1000;
                            break;
                        case UOM.TPD:
                            value *= .024;
                            break;
                        #region SM3HR, SCFM, NM3HR, MSCFD, SCFH, SCFD, MSCFH, NM3D, SM3D, MMSCFD, MMSCFH, ACFM, ACFH conversion
                        case UOM.SM3HR:
                        case UOM.SCFM:
                        case UOM.NM3HR:
                        case UOM.MSCFD:
                        case UOM.SCFH:
                        case UOM.SCFD:
                        case UOM.MSCFH:
                        case UOM.NM3D:
                        case UOM.SM3D:
                        case UOM.MMSCFD:
                        case UOM.MMSCFH:
                        case UOM.ACFM:
                        case UOM.ACFH:
                            if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region GPM, LPM, FT3M, LPH, BOPD, FT3PH, BBLH conversion
                        case UOM.GPM:
                        case UOM.LPM:
                        case UOM.FT3M:
                        case UOM.LPH:
                        case UOM.BOPD:
                        case UOM.FT3PH:
                        case UOM.BBLH:
                            if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region M3HR, M3D conversion
                        case UOM.M3HR:
                        case UOM.M3D:
                            if (fluidState == FluidState.Gas)
                            {
                                if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                            else
                            {
                                if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                        #endregion
                    }
                    break;
                #endregion
                #region KGPS conversion
                case UOM.KGPS:
                    // 1 kg/s is 3600 kg/hr, 3.6 t/hr and 86.4 t/d; pound units divide by the
                    // factors the pound branches multiply by, so 0.4536 kg/s is 3600 lb/hr.
                    switch (newUom)
                    {
                        // each of these require the same treatment as this current unit of KGPS
                        case UOM.PSIG:
                        case UOM.PSIA:
                        case UOM.PSI:
                        case UOM.IN:
                        case UOM.MM:
                        case UOM.CM:
                        case UOM.DEG:
                        case UOM.NM:
                        case UOM.INLB:
                        case UOM.KGCM2:
                        case UOM.BAR:
                        case UOM.KPA:
                        case UOM.MPA:
                            break;
                        case UOM.LBHR:
                            value /= 0.000126;
                            break;
                        case UOM.LBPM:
                            value /= 0.00756;
                            break;
                        case UOM.LBPS:
                            value /= 0.4536;
                            break;
                        case UOM.KGHR:
                            value *= 3600;
                            break;
                        case UOM.TPH:
                            value *= 3.6;
                            break;
                        case UOM.TPD:
                            value *= 86.4;
                            break;
                        #region SM3HR, SCFM, NM3HR, MSCFD, SCFH, SCFD, MSCFH, NM3D, SM3D, MMSCFD, MMSCFH, ACFM, ACFH conversion
                        case UOM.SM3HR:
                        case UOM.SCFM:
                        case UOM.NM3HR:
                        case UOM.MSCFD:
                        case UOM.SCFH:
                        case UOM.SCFD:
                        case UOM.MSCFH:
                        case UOM.NM3D:
                        case UOM.SM3D:
                        case UOM.MMSCFD:
                        case UOM.MMSCFH:
                        case UOM.ACFM:
                        case UOM.ACFH:
                            if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region GPM, LPM, FT3M, LPH, BOPD, FT3PH, BBLH conversion
                        case UOM.GPM:
                        case UOM.LPM:
                        case UOM.FT3M:
                        case UOM.LPH:
                        case UOM.BOPD:
                        case UOM.FT3PH:
                        case UOM.BBLH:
                            if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region M3HR, M3D conversion
                        case UOM.M3HR:
                        case UOM.M3D:
                            if (fluidState == FluidState.Gas)
                            {
                                if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                            else
                            {
                                if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                        #endregion
                    }
                    break;
                #endregion
                #region TPH conversion
                case UOM.TPH:
                    // 1 t/hr is 1000 kg/hr and 24 t/d; the pound factors are based on 1000 /
                    // 0.4536, so 1 t/hr is about 2204.59 lb/hr.
                    switch (newUom)
                    {
                        // each of these require the same treatment as this current unit of TPH
                        case UOM.PSIG:
                        case UOM.PSIA:
                        case UOM.PSI:
                        case UOM.IN:
                        case UOM.MM:
                        case UOM.CM:
                        case UOM.DEG:
                        case UOM.NM:
                        case UOM.INLB:
                        case UOM.KGCM2:
                        case UOM.BAR:
                        case UOM.KPA:
                        case UOM.MPA:
                        case UOM.TPH:
                            break;
                        case UOM.LBHR:
                            value *= (2204.5855379188712);
                            break;
                        case UOM.LBPM:
                            value *= (36.743092298647848);
                            break;
                        case UOM.LBPS:
                            value *= (0.6123848716441309);
                            break;
                        case UOM.KGHR:
                            value *= 1000;
                            break;
                        case UOM.KGPS:
                            value *= (0.27777777777777778);
                            break;
                        case UOM.TPD:
                            value *= (24);
                            break;
                        #region SM3HR, SCFM, NM3HR, MSCFD, SCFH, SCFD, MSCFH, NM3D, SM3D, MMSCFD, MMSCFH, ACFM, ACFH conversion
                        case UOM.SM3HR:
                        case UOM.SCFM:
                        case UOM.NM3HR:
                        case UOM.MSCFD:
                        case UOM.SCFH:
                        case UOM.SCFD:
                        case UOM.MSCFH:
                        case UOM.NM3D:
                        case UOM.SM3D:
                        case UOM.MMSCFD:
                        case UOM.MMSCFH:
                        case UOM.ACFM:
                        case UOM.ACFH:
                            if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region GPM, LPM, FT3M, LPH, BOPD, FT3PH, BBLH conversion
                        case UOM.GPM:
                        case UOM.LPM:
                        case UOM.FT3M:
                        case UOM.LPH:
                        case UOM.BOPD:
                        case UOM.FT3PH:
                        case UOM.BBLH:
                            if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region M3HR, M3D conversion
                        case UOM.M3HR:
                        case UOM.M3D:
                            if (fluidState == FluidState.Gas)
                            {
                                if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                            else
                            {
                                if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                        #endregion
                    }
                    break;
                #endregion
                #region TPD conversion
                case UOM.TPD:
                    // 1 t/d is 1/24 t/hr and about 41.67 kg/hr; 10.8864 t/d divided by 0.0108864
                    // is 1000 lb/hr.
                    switch (newUom)
                    {
                        // each of these require the same treatment us the current unit TPD
                        case UOM.PSIG:
                        case UOM.PSIA:
                        case UOM.PSI:
                        case UOM.IN:
                        case UOM.MM:
                        case UOM.CM:
                        case UOM.DEG:
                        case UOM.NM:
                        case UOM.INLB:
                        case UOM.KGCM2:
                        case UOM.BAR:
                        case UOM.KPA:
                        case UOM.MPA:
                        case UOM.TPD:
                            break;
                        case UOM.LBHR:
                            value /= 0.0108864;
                            break;
                        case UOM.LBPM:
                            value /= 0.653184;
                            break;
                        case UOM.LBPS:
                            value /= 39.19104;
                            break;
                        case UOM.KGHR:
                            value *= (41.666666666666664);
                            break;
                        case UOM.KGPS:
                            value *= (0.011574074074074073);
                            break;
                        case UOM.TPH:
                            value /= 24;
                            break;
                        #region SM3HR, SCFM, NM3HR, MSCFD, SCFH, SCFD, MSCFH, NM3D, SM3D, MMSCFD, MMSCFH, ACFM, ACFH conversion
                        case UOM.SM3HR:
                        case UOM.SCFM:
                        case UOM.NM3HR:
                        case UOM.MSCFD:
                        case UOM.SCFH:
                        case UOM.SCFD:
                        case UOM.MSCFH:
                        case UOM.NM3D:
                        case UOM.SM3D:
                        case UOM.MMSCFD:
                        case UOM.MMSCFH:
                        case UOM.ACFM:
                        case UOM.ACFH:
                            if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region GPM, LPM, FT3M, LPH, BOPD, FT3PH, BBLH conversion
                        case UOM.GPM:
                        case UOM.LPM:
                        case UOM.FT3M:
                        case UOM.LPH:
                        case UOM.BOPD:
                        case UOM.FT3PH:
                        case UOM.BBLH:
                            if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                            {
                                return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                            }
                            else
                            {
                                return -1;
                            }
                        #endregion
                        #region M3HR, M3D conversion
                        case UOM.M3HR:
                        case UOM.M3D:
                            if (fluidState == FluidState.Gas)
                            {
                                if (ConvertUnits(ref value, UOM.SCFH, oldUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.SCFH, newUom, 0, UOM.UNDEFINED, densAct, UOM.LBFT3, densStd, UOM.LBFT3, densNorm, UOM.LBFT3, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                            else
                            {
                                if (ConvertUnits(ref value, UOM.GPM, oldUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, true, ixvavanFlag) == 0)
                                {
                                    return ConvertUnits(ref value, UOM.GPM, newUom, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, 0, UOM.UNDEFINED, specGrav, false, ixvavanFlag);
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                        #endregion
                    }
                    break;
                #endregion
                #region LBF conversion
                case UOM.LBF:
                    // Force, mass, mass flux, speed and torque each accept only their one partner
                    // unit, with the factor multiplied one way and divided the other. Example: 1
                    // lbf is 4.448222 N.
                    if (newUom == UOM.N)
                    {
                        value *= 4.448222;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region N conversion
                case UOM.N:
                    if (newUom == UOM.LBF)
                    {
                        value /= 4.448222;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region LBM conversion
                case UOM.LBM:
                    if (newUom == UOM.KG)
                    {
                        value *= 0.4536;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region KG conversion
                case UOM.KG:
                    if (newUom == UOM.LBM)
                    {
                        value /= 0.4536;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region LBSFT2 conversion
                case UOM.LBSFT2:
                    if (newUom == UOM.KGSM2)
                    {
                        value *= 4.88243;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region KGSM2 conversion
                case UOM.KGSM2:
                    if (newUom == UOM.LBSFT2)
                    {
                        value /= 4.88243;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region FPS conversion
                case UOM.FPS:
                    if (newUom == UOM.MPS)
                    {
                        value *= 0.3048;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region MPS conversion
                case UOM.MPS:
                    if (newUom == UOM.FPS)
                    {
                        value /= 0.3048;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                #region NM conversion
                case UOM.NM:
                    // 1 N-m is 8.8507457676 in-lb, so 100 in-lb is about 11.30 N-m.
                    if (newUom == UOM.INLB)
                    {
                        value *= 8.8507457676;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion 
                #region INLB conversion
                case UOM.INLB:
                    if(newUom == UOM.NM)
                    {
                        value /= 8.8507457676;
                    }
                    else
                    {
                        return -1;
                    }
                    break;
                #endregion
                // A source unit with no branch of its own, such as DBA or DEG, returns -1 for any
                // different target.
                default:
                    {
                        return -1;
                    }
            }

            // Branches that applied their factor and broke out of their switch end here with
            // success.
            return 0;
        }

        public static string GetUOMRef(int id)
        {
            // The cast does not check range, so an id with no member, such as 24, also gets
            // "UNDEFINED".
            return GetUOMRef((UOM)id);
        }

        // Display text for a unit of measure
        public static string GetUOMRef(UOM id)
        {
            // The text is for display only; ConvertUnits works on the enum, so changing a label
            // changes output and not conversions. UNDEFINED and any unlisted value fall to the
            // default text.
            switch (id)
            {
                case UOM.IN2: return "in2";
                case UOM.MM2: return "mm2";
                case UOM.CM2: return "cm2";
                case UOM.PSIG: return "psig";
                case UOM.PSIA: return "psia";
                case UOM.KGCM2A: return "kg/cm2-a";
                case UOM.KGCM2G: return "kg/cm2-g";
                case UOM.BARA: return "bar-a";
                case UOM.BARG: return "bar-g";
                case UOM.KPAA: return "kPa-a";
                case UOM.KPAG: return "kPa-g";
                case UOM.MPAA: return "MPa-a";
                case UOM.MPAG: return "MPa-g";
                case UOM.DEGF: return "deg. F";
                case UOM.DEGC: return "deg. C";
                case UOM.DEGK: return "deg. K";
                case UOM.DEGR: return "deg. R";
                case UOM.GPM: return "gpm";
                case UOM.LPM: return "l/m";
                case UOM.SM3HR: return "Sm3/hr";
                case UOM.LBHR: return "lb/hr";
                case UOM.FT3M: return "ft3/m";
                case UOM.KGHR: return "kg/hr";
                case UOM.SCFM: return "scfm";
                case UOM.NM3HR: return "Nm3/hr";
                case UOM.CP: return "cP";
                case UOM.SSU: return "SSU";
                case UOM.CST: return "CSt";
                case UOM.FT: return "ft";
                case UOM.M: return "m";
                case UOM.LBFT3: return "Lb/cu Ft.";
                case UOM.KGM3: return "Kg/cu M";
                case UOM.BTULB: return "Btu/Lb";
                case UOM.CALGM: return "Cal/gm";
                case UOM.FT2: return "Ft2";
                case UOM.M2: return "M2";
                case UOM.FT3LB: return "Cu Ft./Lb";
                case UOM.M3KG: return "Cu M/Kg";
                case UOM.LBF: return "lbf";
                case UOM.N: return "N";
                case UOM.LBM: return "lbm";
                case UOM.KG: return "kg";
                case UOM.DBA: return "dBA";
                case UOM.LBSFT2: return "Lb/s*ft2";
                case UOM.KGSM2: return "Kg/s*m2";
                case UOM.ATM: return "atm";
                case UOM.FPS: return "fps";
                case UOM.MPS: return "mps";
                case UOM.KGPS: return "kg/s";
                case UOM.LBPM: return "lb/m";
                case UOM.LBPS: return "lb/s";
                case UOM.LPH: return "l/hr";
                case UOM.BOPD: return "BPOD";
                case UOM.MSCFD: return "Mscfd";
                case UOM.SCFH: return "scfh";
                case UOM.SCFD: return "scfd";
                case UOM.FT3PH: return "ft3/hr";
                case UOM.IN: return "in";
                case UOM.MM: return "mm";
                case UOM.CM: return "cm";
                case UOM.MSCFH: return "Mscfh";
                case UOM.DEG: return "deg";
                case UOM.NM3D: return "Nm3/d";
                case UOM.SM3D: return "Sm3/d";
                case UOM.MMSCFD: return "MMscfd";
                case UOM.MMSCFH: return "MMscfh";
                case UOM.NM: return "Nm";
                case UOM.INLB: return "in-lb";
                case UOM.PSI: return "psi";
                case UOM.KGCM2: return "kg/cm2";
                case UOM.BAR: return "bar";
                case UOM.KPA: return "kPa";
                case UOM.MPA: return "MPa";
                case UOM.M3HR: return "m3/hr";
                case UOM.M3D: return "m3/d";
                case UOM.BBLH: return "bbl/hr";
                case UOM.TPH: return "t/hr";
                case UOM.TPD: return "t/d";
                case UOM.ACFM: return "acfm";
                case UOM.ACFH: return "acfh";
                default: return "UNDEFINED";
            }
        }
        #endregion

        #region Messaging
        // message structure and message result structure
        public struct CalcMessage
        {
            // id of the message associated with this instance of message structure
            public long msgId;

            // arguments to include in this message: 
            public string[] args;

            // alternative message text, useful for logging events when user defined value is found. 
            public string altMsg;

            /// <summary>
            /// A struct made with new CalcMessage() has null args and altMsg; Init sets an empty
            /// array and an empty string so ProcessArgs and HasArgs see no arguments.
            /// </summary>
            public void Init()
            {
                msgId = 0;
                args = new string[] {};
                altMsg = "";
            }

            /// <summary>
            /// Replaces each placeholder %k with args[k] in index order: "Pressure %0 exceeds %1"
            /// with args {"150", "100"} gives "Pressure 150 exceeds 100". A placeholder without a
            /// matching argument stays in the text.
            /// </summary>
            public string ProcessArgs(string msgString)
            {
                string argsAdded = msgString;

                // If this message has arguments (i.e. %0, %1 ...etc), process them
                if (args != null)
                    for (int k = 0; k < args.Length; k++)
                        argsAdded = argsAdded.Replace("%" + k.ToString(), args[k]);

                return argsAdded;
            }

            public bool HasArgs()
            {
                return (args != null && args.Length > 0);
            }
        }

        /// <summary>
        /// Holds two ArrayLists of boxed CalcMessage values. Because this is a struct, a copy taken
        /// before Init keeps its own null lists, while copies taken after Init share the same
        /// lists; pass it by ref, as InitMessaging does, when the caller's variable must see the
        /// initialization.
        /// </summary>
        public struct CalcMessageList
        {
            private ArrayList errors;
            private ArrayList warnings;

            /// <summary>
            /// On an already initialized list both lists are emptied in place rather than replaced,
            /// so copies sharing them see the clearing too.
            /// </summary>
            public void Init()
            {
                if (Initialized())
                {
                    ClearAllMessages();
                }
                else
                {
                    errors = new ArrayList();
                    warnings = new ArrayList();
                }
            }

            // check to see if messagging has been initialized.
            public bool Initialized()
            {
                return (errors != null && warnings != null);
            }

            public bool NoMessages()
            {
                // An uninitialized list counts as having no messages; otherwise both lists must be
                // empty.
                return (errors == null || (errors.Count == 0 && warnings.Count == 0));
            }

            public bool HasErrors()
            {
                return (errors != null && errors.Count > 0);
            }

            public bool HasWarnings()
            {
                return (errors != null && warnings.Count > 0);
            }

            // "real" adding call, used by others
            public void AddMessage(CalcMessage message, bool isError)
            {
                // Initializes lazily on the first add, so a list used without Init still works,
                // but only in this struct copy.
                if (errors == null)
                {
                    Init();
                }

                if (isError)
                {
                    errors.Add(message);
                }
                else
                {
                    warnings.Add(message);
                }
            }

            // convenient adding calls: 
            public void AddMessage(long msgId, bool isError)
            {
                // Passes an empty argument array and, through the next overload, an empty
                // alternative text.
                AddMessage(msgId, isError, new string[] {});
            }

            public void AddMessage(long msgId, bool isError, string[] msgArgs)
            {
                AddMessage(msgId, isError, msgArgs, "");
            }

            // support entering alternative text
            public void AddMessage(long msgId, bool isError, string[] msgArgs, string altMsg)
            {
                if (errors == null)
                {
                    Init();
                }

                // Init runs first so fields not set below are empty rather than null; args is then
                // replaced by msgArgs exactly as given.
                CalcMessage message = new CalcMessage();
                message.Init();
                message.msgId = msgId;
                message.args = msgArgs;
                message.altMsg = altMsg;
                if (isError)
                {
                    errors.Add(message);
                }
                else
                {
                    warnings.Add(message);
                }
            }

            public ArrayList GetErrors()
            {
                // Returns a new ArrayList holding the same elements, so adding to or removing from
                // the result leaves this list unchanged; null when the list was never initialized.
                ArrayList messages = null;
                if (errors != null)
                {
                    messages = new ArrayList(errors);
                }

                return messages;
            }

            public ArrayList GetWarnings()
            {
                ArrayList messages = null;
                if (warnings != null)
                {
                    messages = new ArrayList(warnings);
                }

                return messages;
            }

            public void DeleteMessage(long msgId)
            {
                // messages have not been initialized, 
                if (errors == null)
                {
                    return;
                }

                // Removes every error and every warning with this id, not only the first one
                // found.
                for (int i = 0; i < errors.Count; i++)
                {
                    if (((CalcMessage)errors[i]).msgId == msgId)
                    {
                        errors.RemoveAt(i);
                        // Stepping i back after RemoveAt keeps the element that slid into position
                        // i from being skipped: with ids {5, 5, 7}, deleting 5 checks index 0
                        // twice and leaves {7}.
                        i--;
                    }
                }

                for (int i = 0; i < warnings.Count; i++)
                {
                    if (((CalcMessage)warnings[i]).msgId == msgId)
                    {
                        warnings.RemoveAt(i);
                        i--;
                    }
                }
            }

            public void ClearAllMessages()
            {
                // The lists are emptied but stay allocated, so Initialized() remains true.
                if (errors != null)
                {
                    errors.Clear();
                }

                if (warnings != null)
                {
                    warnings.Clear();
                }
            }

            public void ClearErrors()
            {
                if (errors != null)
                {
                    errors.Clear();
                }
            }

            public void ClearWarnings()
            {
                if (warnings != null)
                { 
                    warnings.Clear();
                }
            }

            public CalcMessageList GetCopy()
            {
                // The copy gets new lists holding the same elements, so messages added to either
                // list afterwards are not seen by the other; an uninitialized original gives an
                // uninitialized copy.
                CalcMessageList newMessages = new CalcMessageList();
                newMessages.errors = GetErrors();
                newMessages.warnings = GetWarnings();
                return newMessages;
            }

            public int IndexOfError(long msgId)
            {
                int errIdx = -1;
                // The loop condition stops as soon as errIdx is set, so the first matching
                // position is returned, or -1 when nothing matches.
                for (int i=0; errors != null && i < errors.Count && errIdx == -1; i++)
                {
                    if (((CalcMessage)errors[i]).msgId == msgId)
                    {
                        errIdx = i;
                    }
                }

                return errIdx;
            }

            public int IndexOfWarning(long msgId)
            {
                int warnIdx = -1;
                // Same search over the warnings list, returning the first matching position or -1.
                for (int i=0; errors != null && i < warnings.Count && warnIdx == -1; i++)
                {
                    if (((CalcMessage)warnings[i]).msgId == msgId)
                    {
                        warnIdx = i;
                    }
                }

                return warnIdx;
            }
        }
        #endregion

        #region Structures
        /// <summary>
        /// Pressure ratings per class at one temperature, as interpolated by
        /// GetCurrentTempANSIRatings; GetMinReqANSIRating compares them directly against a psig
        /// value.
        /// </summary>
        public struct ANSIRatings
        {
            public double rat_150;
            public double rat_300;
            public double rat_600;
            public double rat_900;
            public double rat_1500;
            public double rat_2500;
        }
        /// <summary>
        /// Bundles the three densities that ConvertTo passes to the gas flow conversions; each may
        /// be in LBFT3 or KGM3.
        /// </summary>
        public struct Densities
        {
            public TValue actual;
            public TValue std;
            public TValue norm;
        }
        public struct Compressibilities
        {
            public double actual;
            public double std;
            public double norm;
        }
        public struct FluidData
        {
            public FluidState fluidState;
            public int fluidId;
            public bool multiComponent;
            public double specGrav;
            public double molWt;
            public double specHtRatio;
            public double fk;
            public double fb;
            public double bulkModulus;
            public TValue vaporPress;
            public TValue critPress;
            public TValue critTemp;
        }
        #endregion

        #region Common Methods
        // Query returns DataTable
        public static DataTable GetDataTable(DbConnection dataConn, string query, List<DbParameter> parms = null)
        {
            // The connection must already be open; this method neither opens nor closes it.
            DbCommand dbCmd = dataConn.CreateCommand();
            dbCmd.CommandText = query;
            DbDataReader dbReader;
            if (parms != null)
            {
                dbCmd.Parameters.Clear();
                // Parameters are added in list order, which is how they bind to positional
                // placeholders such as the ? used by OLE DB and ODBC.
                foreach (DbParameter p in parms)
                    dbCmd.Parameters.Add(p);
            }
            dbReader = dbCmd.ExecuteReader();

            DataTable resultTable = new DataTable();
            // Load reads every row and builds the columns from the reader's schema, so a query
            // with no matching rows still yields a table with columns and zero rows.
            resultTable.Load(dbReader);
            dbReader.Close();
            dbReader.Dispose();
            dbCmd.Dispose();
            return resultTable;
        }

        // Query returns a single value
        public static object GetScalar(DbConnection dataConn, string query, List<DbParameter> parms = null)
        {
            DbCommand dbCmd = dataConn.CreateCommand();
            dbCmd.CommandText = query;
            if (parms != null)
            {
                dbCmd.Parameters.Clear();
                foreach (DbParameter p in parms)
                    dbCmd.Parameters.Add(p);
            }
            // ExecuteScalar returns the first column of the first row, null when there are no rows
            // and DBNull.Value when that cell is empty.
            object result = dbCmd.ExecuteScalar();
            dbCmd.Dispose();
            return result;
        }


        // Determine relative ordering from low value to high value
        public static int CompareANSIRatingClasses(ANSIRatingClass firstClass, ANSIRatingClass secondClass)
        {
            // if equal classes, return 0
            if (firstClass == secondClass)
            {
                return 0;
            }

            // Otherwise an UNDEFINED class on either side returns -2.
            if (secondClass == ANSIRatingClass.UNDEFINED)
            {
                return -2;
            }

            // Ordering is written out per class because the enum values are not in pressure order.
            // A first class not listed, that is UNDEFINED, returns -2.
            switch (firstClass)
            {
                // Results: 1 when firstClass is the higher class, -1 when lower, 0 when equal, -2
                // when either is UNDEFINED. Example: CL_400 against CL_600 gives -1 and CL_900
                // against CL_400 gives 1. CL_150 is the lowest, so it is lower than any other
                // defined class.
                case ANSIRatingClass.CL_150:
                    return -1;
                case ANSIRatingClass.CL_300:
                    if (secondClass == ANSIRatingClass.CL_150)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                case ANSIRatingClass.CL_400:
                    if (secondClass == ANSIRatingClass.CL_150 || secondClass == ANSIRatingClass.CL_300)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                case ANSIRatingClass.CL_600:
                    if (secondClass == ANSIRatingClass.CL_150 || secondClass == ANSIRatingClass.CL_300 ||
                             secondClass == ANSIRatingClass.CL_400)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                // CL_900 is above anything except 1500 and 2500.
                case ANSIRatingClass.CL_900:
                    if (secondClass == ANSIRatingClass.CL_1500 ||
                             secondClass == ANSIRatingClass.CL_2500)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                case ANSIRatingClass.CL_1500:
                    if (secondClass == ANSIRatingClass.CL_2500)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                case ANSIRatingClass.CL_2500:
                    // CL_2500 is the highest defined class, higher than every other one.
                    return 1;
                default:
                    return -2;
            }
        }

        #endregion

        /// <summary>
        /// Linear interpolation in a table whose key column is sorted ascending: it finds the first
        /// row whose key is at least keyVal and blends it with the row before. Each value column
        /// gets its own result, in the same order as valColumns.
        /// </summary>
        public static double[] Interpolate1Key(double keyVal, DataTable dt, int keyColumn, int[] valColumns)
        {
            // An empty table, a column index past the end or an empty valColumns returns the
            // one-element array {0} rather than one entry per value column.
            if (dt.Rows.Count == 0 || dt.Columns.Count == 0)
            {
                return new double[1] { 0 };
            }
            if (keyColumn >= dt.Columns.Count || valColumns.Length == 0)
            {
                return new double[1] { 0 };
            }
            foreach (int valColumn in valColumns)
            {
                if (valColumn >= dt.Columns.Count)
                {
                    return new double[1] { 0 };
                }
            }

            double slope = 0.0, x2, x1;
            double[] y1_array = new double[valColumns.Length];
            double[] y2_array = new double[valColumns.Length];
            double[] yInterp_array = new double[valColumns.Length];
            int iTemp;
            for (iTemp = 0; iTemp < dt.Rows.Count; iTemp++)
            {
                if (gte(Convert.ToDouble(dt.Rows[iTemp][keyColumn].ToString()), keyVal))
                {
                    break;
                }
            }
            // A keyVal at or below the first key clamps to the first row; there is no
            // extrapolation.
            if (iTemp == 0)
            {
                for (int i=0;i<valColumns.Length;i++)
                {
                    yInterp_array[i] = Convert.ToDouble(dt.Rows[0][valColumns[i]].ToString());
                }
                return yInterp_array;
            }
            else if (iTemp == dt.Rows.Count)
            {
                // A keyVal above every key clamps to the last row.
                for (int i = 0; i < valColumns.Length; i++)
                {
                    yInterp_array[i] = Convert.ToDouble(dt.Rows[iTemp - 1][valColumns[i]].ToString());
                }
                return yInterp_array;
            }
            else
            {
                x2 = Convert.ToDouble(dt.Rows[iTemp][keyColumn].ToString());
                x1 = Convert.ToDouble(dt.Rows[iTemp - 1][keyColumn].ToString());
                // slope is the fraction of the way from x1 to x2: keys 100 and 200 with keyVal 150
                // give 0.5, so values 285 and 260 interpolate to 272.5. A keyVal equal to x2 gives
                // 1 and returns that row's own values.
                slope = (keyVal - x1) / (x2 - x1);
                for (int i = 0; i < valColumns.Length; i++)
                {
                    y2_array[i] = Convert.ToDouble(dt.Rows[iTemp][valColumns[i]].ToString());
                    y1_array[i] = Convert.ToDouble(dt.Rows[iTemp - 1][valColumns[i]].ToString());
                    yInterp_array[i] = y1_array[i] + slope * (y2_array[i] - y1_array[i]);
                }
                return yInterp_array;
            }
        }

        public static UOM GetGenericPressureUOM(UOM pressUnitIn)
        {
            return ConvertPressureUOM(pressUnitIn, PressureType.Generic);
        }

        public static UOM GetAbsolutePressureUOM(UOM pressUnitIn)
        {
            return ConvertPressureUOM(pressUnitIn, PressureType.Absolute);
        }

        public static UOM GetGaugePressureUOM(UOM pressUnitIn)
        {
            return ConvertPressureUOM(pressUnitIn, PressureType.Gauge);
        }

        /// <summary>
        /// Maps any unit of a pressure family to the requested form: BARG with Absolute gives BARA
        /// and KPAA with Generic gives KPA. ATM is returned as ATM for every type, and a
        /// non-pressure unit gives UNDEFINED.
        /// </summary>
        public static UOM ConvertPressureUOM(UOM pressUnitIn, PressureType newPressureType)
        {
            switch (pressUnitIn)
            {
                case UOM.PSIG:
                case UOM.PSIA:
                case UOM.PSI:
                    if (newPressureType == PressureType.Absolute) return UOM.PSIA;
                    if (newPressureType == PressureType.Gauge) return UOM.PSIG;
                    if (newPressureType == PressureType.Generic) return UOM.PSI;
                    return UOM.UNDEFINED;
                case UOM.KGCM2A:
                case UOM.KGCM2G:
                case UOM.KGCM2:
                    if (newPressureType == PressureType.Absolute) return UOM.KGCM2A;
                    if (newPressureType == PressureType.Gauge) return UOM.KGCM2G;
                    if (newPressureType == PressureType.Generic) return UOM.KGCM2;
                    return UOM.UNDEFINED;
                case UOM.BARA:
                case UOM.BARG:
                case UOM.BAR:
                    if (newPressureType == PressureType.Absolute) return UOM.BARA;
                    if (newPressureType == PressureType.Gauge) return UOM.BARG;
                    if (newPressureType == PressureType.Generic) return UOM.BAR;
                    return UOM.UNDEFINED;
                case UOM.KPAA:
                case UOM.KPAG:
                case UOM.KPA:
                    if (newPressureType == PressureType.Absolute) return UOM.KPAA;
                    if (newPressureType == PressureType.Gauge) return UOM.KPAG;
                    if (newPressureType == PressureType.Generic) return UOM.KPA;
                    return UOM.UNDEFINED;
                case UOM.MPAA:
                case UOM.MPAG:
                case UOM.MPA:
                    if (newPressureType == PressureType.Absolute) return UOM.MPAA;
                    if (newPressureType == PressureType.Gauge) return UOM.MPAG;
                    if (newPressureType == PressureType.Generic) return UOM.MPA;
                    return UOM.UNDEFINED;
                case UOM.ATM:
                    return UOM.ATM;
                default:
                    return UOM.UNDEFINED;
            }
        }

        public static bool InList<T>(T value, params T[] list)
        {
            // Builds a HashSet from list on every call and uses the type's default equality, which
            // for doubles is exact equality rather than the TOL-based eq. Example:
            // InList(UOM.PSIG, UOM.PSIG, UOM.BARG) is true.
            HashSet<T> myHashSet = new HashSet<T>(list);
            return myHashSet.Contains(value);
        }

        // Look up the ASME B16.34 material group for a material ID
        protected string GetASMEB1634MatGroup(int matId)
        {
            // Resolves in two steps: MATERIAL_ID to MATERIAL_CLASS_ID in dtMatClassMap, then the
            // class id to MATERIAL_GROUP in dtB1634Map. Every miss returns an empty string, which
            // later selects no rating rows.
            if (this.dtMatClassMap == null || this.dtMatClassMap.Rows.Count == 0)
            {
                return "";
            }

            // When a material maps to several class ids, only the first row Select returns is
            // used.
            DataRow[] foundMatClass = dtMatClassMap.Select("MATERIAL_ID = " + matId);
            if (foundMatClass.Length == 0)
            {
                return "";
            }

            // A blank class id becomes 0, which is treated as no mapping.
            int matClassId = foundMatClass[0]["MATERIAL_CLASS_ID"].ToString() == "" ? 0 : Convert.ToInt32(foundMatClass[0]["MATERIAL_CLASS_ID"].ToString());
            if (matClassId == 0)
            {
                return "";
            }

            DataRow[] foundMatGroup = dtB1634Map.Select("MATERIAL_CLASS_ID = " + matClassId);
            if (foundMatGroup.Length == 0)
            {
                return "";
            }

            return foundMatGroup[0]["MATERIAL_GROUP"].ToString();
        }

        // Query all ASME B16.34 Ratings
        protected DataTable GetASMEB1634Ratings()
        {
            // Loads the ratings of every material group at once, ordered by group and temperature;
            // GetASMEB1634Ratings(string) later filters this table in memory.
            string query = "SELECT MATERIAL_GROUP, TEMP, P150, P300, P600, P900, P1500, P2500" +
                           " FROM ASME_B1634_S" +
                           " ORDER BY MATERIAL_GROUP, TEMP;";

            return MakeDataTable(query);
        }

        // Query Material Class ID to Material Group mapping
        protected DataTable GetB1634Map()
        {
            string query = "SELECT MATERIAL_CLASS_ID, MATERIAL_GROUP FROM ASME_B1634_MAP_S ORDER BY MATERIAL_CLASS_ID;";

            return MakeDataTable(query);
        }

        // Query Material Model ID to Material Class ID mapping
        protected DataTable GetMatClassMap()
        {
            string query = "SELECT MATERIAL_ID, MATERIAL_CLASS_ID FROM MATERIAL_MATERIAL_CLASS_L ORDER BY MATERIAL_ID, MATERIAL_CLASS_ID;";

            return MakeDataTable(query);
        }

        protected DataTable GetASMEB1634Ratings(string matGroup)
        {
            // Clone copies only the columns; ImportRow then copies the group's rows in ascending
            // TEMP order, which Interpolate1Key needs. dtASMEB1634Ratings must already be loaded
            // by InitASMEB1634Data.
            DataTable groupRatings = this.dtASMEB1634Ratings.Clone();
            DataRow[] foundRows = dtASMEB1634Ratings.Select("MATERIAL_GROUP = '" + matGroup + "'", "TEMP ASC");
            for (int i = 0; i < foundRows.Length; i++)
            {
                groupRatings.ImportRow(foundRows[i]);
            }
            return groupRatings;
        }

        protected DataTable MakeDataTable(string query)
        {
            DataTable table;
            table = GetDataTable(this.dataConn, query);
            // A result without rows is swapped for a new DataTable that has no columns either, so
            // callers should test Rows.Count before looking up columns.
            if (table.Rows.Count == 0)
            {
                return new DataTable();
            }
            return table;
        }

        protected ANSIRatings GetCurrentTempANSIRatings(TValue temp, DataTable dtAllRatings)
        {
            ANSIRatings temperatureRatings = new ANSIRatings();

            // Ratings are looked up at the temperature in deg F, so the TEMP column is read as deg
            // F.
            double tempVal = temp.ConvertTo(UOM.DEGF).value;
            int[] colIndexArray = new int[6];
            colIndexArray[0] = dtAllRatings.Columns.IndexOf("P150");
            colIndexArray[1] = dtAllRatings.Columns.IndexOf("P300");
            colIndexArray[2] = dtAllRatings.Columns.IndexOf("P600");
            colIndexArray[3] = dtAllRatings.Columns.IndexOf("P900");
            colIndexArray[4] = dtAllRatings.Columns.IndexOf("P1500");
            colIndexArray[5] = dtAllRatings.Columns.IndexOf("P2500");
            // Each line repeats the whole interpolation for all six columns and keeps one entry;
            // all six come from the same pair of rows, so at 150 deg F between rows at 100 and 200
            // every class is blended halfway.
            temperatureRatings.rat_150 = Interpolate1Key(tempVal, dtAllRatings, dtAllRatings.Columns.IndexOf("TEMP"), colIndexArray)[0];
            temperatureRatings.rat_300 = Interpolate1Key(tempVal, dtAllRatings, dtAllRatings.Columns.IndexOf("TEMP"), colIndexArray)[1];
            temperatureRatings.rat_600 = Interpolate1Key(tempVal, dtAllRatings, dtAllRatings.Columns.IndexOf("TEMP"), colIndexArray)[2];
            temperatureRatings.rat_900 = Interpolate1Key(tempVal, dtAllRatings, dtAllRatings.Columns.IndexOf("TEMP"), colIndexArray)[3];
            temperatureRatings.rat_1500 = Interpolate1Key(tempVal, dtAllRatings, dtAllRatings.Columns.IndexOf("TEMP"), colIndexArray)[4];
            temperatureRatings.rat_2500 = Interpolate1Key(tempVal, dtAllRatings, dtAllRatings.Columns.IndexOf("TEMP"), colIndexArray)[5];
            
            return temperatureRatings;

        }

        // Get Required ANSI Rating based on pressure and temperature
        // Uses atmospheric pressure = 14.7 psia
        protected ANSIRatingClass GetMinReqANSIRating(int bodyMatId, TValue press, TValue temp)
        {
            // Supplies 14.7 psia as the atmospheric pressure needed to turn an absolute pressure
            // into psig.
            TValue defaultAtmPress = new TValue();
            defaultAtmPress.Assign(14.7, UOM.PSIA);

            return GetMinReqANSIRating(bodyMatId, press, temp, defaultAtmPress);
        }
        
        // Get Required ANSI Rating based on pressure, temperature, and atmospheric pressure
        protected ANSIRatingClass GetMinReqANSIRating(int bodyMatId, TValue press, TValue temp, TValue atmPress)
        {
            ANSIRatingClass minReqANSIRating = ANSIRatingClass.UNDEFINED;

            // Pressure is compared as gauge pressure: a gauge input in another unit converts
            // without atmPress, while an absolute input uses it.
            double pressG = press.ConvertTo(UOM.PSIG, atmPress).value;
            double tempF = temp.ConvertTo(UOM.DEGF).value;

            // lookup material group from material ID
            DataTable ratingData = GetASMEB1634Ratings(GetASMEB1634MatGroup(bodyMatId));
            // An unknown material or group yields an empty table and the class stays UNDEFINED.
            if (ratingData.Rows.Count == 0)
            {
                return minReqANSIRating;
            }
            // Stores the interpolated ratings in allANSIRatings as well as using them below.
            allANSIRatings = GetCurrentTempANSIRatings(temp,ratingData);
            // Classes are tried from lowest to highest and the first whose rating covers the
            // pressure wins; CL_400 is never chosen. Example: ratings of 285, 740 and 1480 psig
            // with a pressure of 500 psig give CL_300. A pressure above the 2500 rating leaves
            // UNDEFINED.
            if (lte(pressG, allANSIRatings.rat_150))
            {
                minReqANSIRating = ANSIRatingClass.CL_150;
            }
            else if (lte(pressG, allANSIRatings.rat_300))
            {
                minReqANSIRating = ANSIRatingClass.CL_300;
            }
            else if (lte(pressG, allANSIRatings.rat_600))
            {
                minReqANSIRating = ANSIRatingClass.CL_600;
            }
            else if (lte(pressG, allANSIRatings.rat_900))
            {
                minReqANSIRating = ANSIRatingClass.CL_900;
            }
            else if (lte(pressG, allANSIRatings.rat_1500))
            {
                minReqANSIRating = ANSIRatingClass.CL_1500;
            }
            else if (lte(pressG, allANSIRatings.rat_2500))
            {
                minReqANSIRating = ANSIRatingClass.CL_2500;
            }
            else
            {
                minReqANSIRating = ANSIRatingClass.UNDEFINED;
            }

            return minReqANSIRating;
        }

        // check to see if valve selection is ok given pressure and temp.  Uses atmospheric pressure = 14.7 psia
        protected bool IsANSIRatingClassOK(ANSIRatingClass ratingClass, int bodyMatId, TValue press, TValue temp)
        {
            TValue defaultAtmPress = new TValue();
            defaultAtmPress.Assign(14.7, UOM.PSIA);
            return IsANSIRatingClassOK(ratingClass, bodyMatId, press, temp, defaultAtmPress);
        }

        // check to see if valve selection is ok given pressure, temp, and atmospheric pressure.    
        protected bool IsANSIRatingClassOK(ANSIRatingClass ratingClass, int bodyMatId, TValue press, TValue temp, TValue atmPress)
        {
            // The selected class passes when it equals or exceeds the minimum: CL_600 against a
            // required CL_300 compares as 1 and passes. When the minimum is UNDEFINED, because
            // there is no data or the pressure exceeds every rating, any defined class compares as
            // -2 and fails.
            ANSIRatingClass minReqRating = GetMinReqANSIRating(bodyMatId, press, temp, atmPress);
            int comparison = CompareANSIRatingClasses(ratingClass, minReqRating);
            return (comparison == 0 || comparison == 1);
        }

        /* ***************************************************************
         * ************** Below Are Sizing Calculation Methods ***********
         * *************************************************************** */
        protected void InitMessaging(ref CalcMessageList msgList)
        {
            // msgList is passed by ref so that Init on an uninitialized struct reaches the
            // caller's variable; an initialized list is emptied in place instead.
            if (msgList.Initialized())
            {
                msgList.ClearAllMessages();
            }
            else
            {
                msgList.Init();
            }
        }

        // Initialize look-up data table for Pipe Size/Schedule data
        protected void InitPipeData()
        {
            string query;

            // Both queries join the size, schedule and size-schedule tables and alias the columns
            // to the same PIPE_* names, so GetPipeData reads either table set alike;
            // bValSpeQSizing only chooses the tables.
            if (bValSpeQSizing)
            {
                query = "SELECT VSM.VALVE_SIZE_ID AS PIPE_SIZE_ID, VSM.VALVE_SIZE_REF AS PIPE_SIZE_REF, " +
                       "PSM.PIPE_SCHEDULE_ID AS PIPE_SCHEDULE_ID, PSM.PIPE_SCHEDULE_REF AS PIPE_SCHEDULE_REF, " +
                       "VSM.VALVE_SIZE_IN AS PIPE_SIZE_IN, VSM.VALVE_SIZE_MM AS PIPE_SIZE_MM, " +
                       "PSSL.PIPE_OD_IN AS PIPE_OD_IN, PSSL.PIPE_OD_MM AS PIPE_OD_MM, " +
                       "PSSL.PIPE_ID_IN AS PIPE_ID_IN, PSSL.PIPE_ID_MM AS PIPE_ID_MM, " +
                       "PSSL.WALL_THICKNESS_IN AS WALL_THICKNESS_IN, PSSL.WALL_THICKNESS_MM AS WALL_THICKNESS_MM " +
                       "FROM BELNETOR_VALVE_SIZE_M VSM, BELNETOR_PIPE_SCHEDULE_M PSM, BELNETOR_PIPE_SIZE_SCHEDULE_L PSSL " +
                       "WHERE (VSM.VALVE_SIZE_ID = PSSL.SIZE_ID) AND (PSM.PIPE_SCHEDULE_ID = PSSL.PIPE_SCHEDULE_ID) " +
                       "ORDER BY VSM.VALVE_SIZE_IN, PSM.PIPE_SCHEDULE_REF;";
            }
            else
            {
                query = "SELECT VSM.VALVE_SIZE_ID AS PIPE_SIZE_ID, VSM.VALVE_SIZE_REF AS PIPE_SIZE_REF, " +
                       "PSM.PIPE_SCHEDULE_ID AS PIPE_SCHEDULE_ID, PSM.PIPE_SCHEDULE_REF AS PIPE_SCHEDULE_REF, " +
                       "VSM.VALVE_SIZE_IN AS PIPE_SIZE_IN, VSM.VALVE_SIZE_MM AS PIPE_SIZE_MM, " +
                       "PSSL.PIPE_OD_IN AS PIPE_OD_IN, PSSL.PIPE_OD_MM AS PIPE_OD_MM, " +
                       "PSSL.PIPE_ID_IN AS PIPE_ID_IN, PSSL.PIPE_ID_MM AS PIPE_ID_MM, " +
                       "PSSL.WALL_THICKNESS_IN AS WALL_THICKNESS_IN, PSSL.WALL_THICKNESS_MM AS WALL_THICKNESS_MM " +
                       "FROM VALVE_SIZE_M VSM, PIPE_SCHEDULE_M PSM, PIPE_SIZE_SCHEDULE_L PSSL " +
                       "WHERE (VSM.VALVE_SIZE_ID = PSSL.SIZE_ID) AND (PSM.PIPE_SCHEDULE_ID = PSSL.PIPE_SCHEDULE_ID) " +
                       "ORDER BY VSM.VALVE_SIZE_IN, PSM.PIPE_SCHEDULE_REF;";
            }

            // Replaces any earlier table and needs dataConn open.
            this.dtPipeData = GetDataTable(this.dataConn, query);
        }

        // Initialize look-up data table for sizeId and other good stuff
        protected void InitSizeIdData()
        {
            string query;

            // Selects all columns; GetSizeIdData reads VALVE_SIZE_ID, VALVE_SIZE_REF,
            // VALVE_SIZE_IN and VALVE_SIZE_MM, which both tables must provide.
            if (bValSpeQSizing)
            {
                query = "SELECT * FROM BELNETOR_VALVE_SIZE_M ORDER BY VALVE_SIZE_ID";
            }
            else
            {
                query = "SELECT * FROM VALVE_SIZE_M ORDER BY VALVE_SIZE_ID";
            }

            this.dtSizeIdData = GetDataTable(this.dataConn, query);
        }

        // Initialize ASME B16.34-2009 lookup data tables
        protected void InitASMEB1634Data()
        {
            // With bValSpeQSizing set nothing is loaded, and the rating tables keep whatever they
            // held before, null if never loaded.
            if (bValSpeQSizing)
            {
                return;
            }
            // Clearing empties the old table's rows before the field points at a new one, so any
            // other reference to the old table also sees it empty.
            if (this.dtASMEB1634Ratings != null)
            {
                this.dtASMEB1634Ratings.Clear();
            }
            this.dtASMEB1634Ratings = GetASMEB1634Ratings();

            // Query Material Class ID to Material Group mapping
            if (this.dtB1634Map != null)
            {
                this.dtB1634Map.Clear();
            }
            this.dtB1634Map = GetB1634Map();

            // Query Material Model ID to Material Class ID mapping
            if (this.dtMatClassMap != null)
            {
                this.dtMatClassMap.Clear();
            }
            this.dtMatClassMap = GetMatClassMap();
        }

        // Get Pipe Size/Schedule OD/ID
        public PipeData GetPipeData(int sizeId, int scheduleId)
        {
            PipeData pipe = new PipeData();

            // A table that is not loaded, or has no row for the pair, leaves the default PipeData
            // with all numbers 0, null strings and unset TValues; a found row sets sizeId to the
            // requested id.
            if (this.dtPipeData != null)
            {
                // Both ids are integers concatenated into the filter; the first matching row is
                // used.
                DataRow[] foundRows = this.dtPipeData.Select("(PIPE_SIZE_ID = " + sizeId + ") AND (PIPE_SCHEDULE_ID = " + scheduleId + ")");

                if (foundRows.Length > 0)
                {
                    DataRow oneRow = foundRows[0];

                    pipe.sizeId = sizeId;
                    pipe.scheduleId = scheduleId;

                    pipe.sizeRef = oneRow["PIPE_SIZE_REF"].ToString();
                    pipe.scheduleRef = oneRow["PIPE_SCHEDULE_REF"].ToString();

                    pipe.size_in = Convert.ToDouble(oneRow["PIPE_SIZE_IN"].ToString());
                    pipe.size_mm = Convert.ToDouble(oneRow["PIPE_SIZE_MM"].ToString());

                    pipe.od_in = Convert.ToDouble(oneRow["PIPE_OD_IN"].ToString());
                    pipe.od_mm = Convert.ToDouble(oneRow["PIPE_OD_MM"].ToString());

                    pipe.id_in = Convert.ToDouble(oneRow["PIPE_ID_IN"].ToString());
                    pipe.id_mm = Convert.ToDouble(oneRow["PIPE_ID_MM"].ToString());

                    pipe.wallThickness_in = Convert.ToDouble(oneRow["WALL_THICKNESS_IN"].ToString());
                    pipe.wallThickness_mm = Convert.ToDouble(oneRow["WALL_THICKNESS_MM"].ToString());

                    // The TValue copies are in inches; ConvertTo(UOM.MM) gives millimetres (times
                    // 25.4), or the *_mm fields can be read directly.
                    pipe.size.value = pipe.size_in;
                    pipe.size.uomId = (int)UOM.IN;

                    pipe.od.value = pipe.od_in;
                    pipe.od.uomId = (int)UOM.IN;

                    pipe.id.value = pipe.id_in;
                    pipe.id.uomId = (int)UOM.IN;

                    pipe.wallThickness.value = pipe.wallThickness_in;
                    pipe.wallThickness.uomId = (int)UOM.IN;
                }
            }
            return pipe;
        }

        // Get size, etc. for desired size id.
        protected SizeIdData GetSizeIdData(int sizeId)
        {
            SizeIdData size = new SizeIdData();

            if (this.dtSizeIdData != null)
            {
                // Looks up by VALVE_SIZE_ID and uses the first match; without a loaded table or a
                // match the default SizeIdData is returned.
                DataRow[] foundRows = this.dtSizeIdData.Select("VALVE_SIZE_ID = " + sizeId);

                if (foundRows.Length > 0)
                {
                    DataRow oneRow = foundRows[0];

                    size.sizeId = sizeId;

                    size.sizeRef = oneRow["VALVE_SIZE_REF"].ToString();

                    size.size_in = Convert.ToDouble(oneRow["VALVE_SIZE_IN"].ToString());

                    size.size_mm = Convert.ToDouble(oneRow["VALVE_SIZE_MM"].ToString());
                }
            }
            return size;
        }

        // Calculate density=p*M/(Z*R*T)
        protected TValue CalcDensity(FluidState fluidState, TValue pressure, TValue atmPress, TValue temp, double molWt, double z, double g, UOM uomOut = UOM.LBFT3)
        {
            TValue density = new TValue();

            // Gas density needs psia and deg R, so a gauge pressure is raised with atmPress first,
            // and 60 deg F becomes 520 deg R.
            double pIn = pressure.ConvertTo(UOM.PSIA, atmPress).value;
            double tIn = temp.ConvertTo(UOM.DEGR).value;

            double densOut;
            if (fluidState == CCalcCommon.FluidState.Liquid)
            {
                // Liquids ignore pressure, temperature, molWt and z: density is 62.305 lb/ft3
                // times the specific gravity g, so g = 0.8 gives 49.844 lb/ft3.
                densOut = 62.305 * g;
            }
            else
            {
                // Ideal-gas form with R = 10.73 in psia, ft3 and deg R units: 14.7 psia, molWt
                // 28.97, z = 1 and 520 deg R give about 0.0763 lb/ft3.
                densOut = pIn * molWt / (z * 10.73 * tIn);
            }

            density.Assign(densOut, UOM.LBFT3);
            // The result is computed in lb/ft3 and converted only when another unit is asked for;
            // KGM3 is the only unit ConvertUnits accepts from LBFT3, and any other request returns
            // the lb/ft3 value unchanged.
            if (uomOut != UOM.LBFT3)
                density = density.ConvertTo(uomOut);

            return density;
        }

        // Open DB connection
        protected string OpenDBConnection()
        {
            try
            {
                // An open connection is closed and reopened rather than reused. Success returns an
                // empty string and any exception comes back as text prefixed with the method name,
                // so callers test the string instead of catching.
                if (this.dataConn.State == ConnectionState.Open)
                {
                    this.dataConn.Close();
                }
                this.dataConn.Open();
                return "";  // success
            }
            catch (Exception er)
            {
                return "In OpenDBConnection(): " + er.ToString();
            }

        }

        // common use id conversion methods
        public int VSIDToCVRID(int vsID, IDType idType) 
        {
            if (vsID == 0) return 0; // run a sanity check and return NOT FOUND if needed. 
            // Both numbers are placed straight into the SQL text; CVRIDToVSID reads the same map
            // in the other direction.
            string query = "SELECT CVRSPEQ_ID FROM BECKERMOONEY_VALSPEQ_ID_MAP WHERE ID_TYPE = " + (int)idType + " AND VALSPEQ_ID = " + vsID;
            // GetScalar gives null when no row matches, and then the input id comes back; a found
            // value is unboxed as int, so the column must hold a 32-bit integer.
            object mappedId = CCalcCommon.GetScalar(dataConn, query);
            return (int)(mappedId ?? vsID); // returns vsID if null
        }
        public int CVRIDToVSID(int cvrID, IDType idType) 
        {
            if (cvrID == 0) return 0; // run a sanity check and return NOT FOUND if needed. 
            string query = "SELECT VALSPEQ_ID FROM BECKERMOONEY_VALSPEQ_ID_MAP WHERE ID_TYPE = " + (int)idType + " AND CVRSPEQ_ID = " + cvrID;
            // Same lookup reversed: matches on the other id column and returns cvrID itself when
            // no row is found.
            object mappedId = CCalcCommon.GetScalar(dataConn, query);
            return (int)(mappedId ?? cvrID); // returns cvrID if null
        }

        // returns 0 for NaN or infinite values
        public static double CheckIsNaN(double x)
        {
            // 0.0 / 0.0 and 1.0 / 0.0 both give 0; any finite number is returned as it is.
            if (double.IsNaN(x) || double.IsInfinity(x))
            {
                return 0;
            }
            return x;
        }

        public static bool IsNull(object value, bool emptyStringIsNull = false)
        {
            // Unlike CheckIsNull, blank text counts as null here only when asked: IsNull("  ") is
            // false, IsNull("  ", true) is true.
            return (value == null || value == DBNull.Value || (emptyStringIsNull && value.ToString().Trim() == ""));
        }

        // returns null for null, DBNull and (optionally) empty values
        public static object CheckIsNull(object value, bool emptyStringIsNull = true)
        {
            // Blank or whitespace text counts as null by default, so CheckIsNull(" ") is null; any
            // other value, 0 and false included, is returned as the same object.
            if (value != null && value != DBNull.Value)
            {
                if (!emptyStringIsNull || value.ToString().Trim() != "")
                {
                    return value;
                }
            }
            return null;
        }

        public static int ConvertToInt32(object value)
        {
            int result = 0;
            // Null, DBNull and blank text become "0". Text that does not parse as an integer, such
            // as "3.5" or "abc", leaves result at 0 because TryParse writes 0 on failure.
            int.TryParse((CheckIsNull(value) ?? 0).ToString(), out result);
            return result;
        }

        public static double ConvertToDouble(object value)
        {
            double result = 0;
            // Parses with the current culture, so "3.5" gives 3.5 where the decimal separator is a
            // point; unparsable text gives 0.
            double.TryParse((CheckIsNull(value) ?? 0).ToString(), out result);
            return result;
        }

        public static bool ConvertToBoolean(object value)
        {
            bool result = false;
            // bool.TryParse accepts only "True" or "False" in any letter case, with surrounding
            // whitespace; "1", "yes", null and DBNull give false.
            bool.TryParse((CheckIsNull(value) ?? false).ToString(), out result);
            return result;
        }

        public static string ConvertToString(object value)
        {
            // Null, DBNull and whitespace-only text all give an empty string.
            return (CheckIsNull(value) ?? "").ToString();
        }

        // fill the parameter list for the current data source
        public void SetParms(params object[] parmValues)
        {
            // Clears the shared list and creates one unnamed parameter per value, in the given
            // order, from currentDBFactory. Example: SetParms(5, "X") yields two parameters bound
            // to the first and second placeholders.
            parms.Clear();
            foreach (object parmValue in parmValues)
            {
                DbParameter parm = currentDBFactory.CreateParameter();
                parm.Value = parmValue;
                parms.Add(parm);
            }
        }

        // list "name = value" for every field of a structure, including nested structures and collections
        public static List<string> GetFieldData(object dataStruct, string parent = "")
        {
            List<string> fieldData = new List<string>();
            // Lists only fields declared on the value's own type, public and private, and skips
            // inherited ones.
            foreach (FieldInfo field in dataStruct.GetType().GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                string fieldName = (parent == "" ? "" : parent + ".") + field.Name;
                object fieldValue = field.GetValue(dataStruct);
                // Each field gives a "parent.name = value" line from the value's ToString, so a
                // TValue field named size holding 2 inches prints "size = 2 in".
                fieldData.Add(fieldName + " = " + fieldValue);
                // Strings are enumerable too and are excluded so their characters are not listed.
                // Each element of a collection gets a line with its type name, then its own fields
                // under name[i].
                if (typeof(IEnumerable).IsAssignableFrom(field.FieldType) && field.FieldType != typeof(string) && fieldValue != null)
                {
                    int i = 0;
                    foreach (object item in (IEnumerable)fieldValue)
                    {
                        fieldData.Add(fieldName + "[" + i + "] = " + item.GetType().Name);
                        fieldData = fieldData.Concat(GetFieldData(item, fieldName + "[" + i + "]")).ToList();
                        i++;
                    }
                }
                // Fields whose type is nested, such as the TValue fields of PipeData, are expanded
                // under the parent name, giving lines like size.value and size.uomId.
                if (field.FieldType.IsNested && fieldValue != null)
                {
                    fieldData = fieldData.Concat(GetFieldData(fieldValue, fieldName)).ToList();
                }
            }
            return fieldData;
        }

        public enum SizingVar {CV = 1, XT, FL, FD, XFZ, BETA, AETA}
    }
}
