/*
 * Models element cross-sections as round or rectangular dimension objects. It provides static
 * helpers to create them, read them from a file, check type compatibility, merge one into another,
 * rank by closeness to square, measure distance between them and check size limits.
 * DimensionsComparer gives a full ordering and a partial ordering, and DoubleConstraint tests a
 * value against an upper or lower bound. Every static helper branches on the DimensionsType
 * property and then casts with `as`, so each subclass must report the type that matches its
 * runtime class. Otherwise the cast yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PrivoNo.Resources;
using PrivoNo.Utils;
using System.IO;
using PrivoNo.Settings;

namespace PrivoNo.EngineeringSystems.Calculation
{
    /// <summary>
    /// Base for the concrete dimension classes. It implements IComparable by delegating to
    /// DimensionsComparer, so sorted collections of these objects follow that comparer's rules.
    /// </summary>
    public abstract class DimensionsStructure : IComparable<DimensionsStructure>
    {
        // Абстрактные методы - их должны определить наследующиие классы
        public abstract DimensionsType DimensionsType { get; }
        public abstract double GetCutArea();
        public abstract double DiameterEquivalentExternal { get; }
        public abstract double DiameterEquivalentInternal { get; }
        public abstract bool IsSet();
        public abstract double DiameterMaximalInternal { get; }

        public abstract object SerializeDimensions();
        public abstract DimensionsStructure Clone();

        public abstract DimensionsStructure AddExternalDimensions(double Thickness);

        // Реализованные методы
        public static DimensionsStructure CreateEmptyDimensionsStructure(DimensionsType DimensionsType)
        {
            // Only ROUND and RECTANGULAR are built, with every dimension set to zero;
            // NO_DIMENSIONS and any other value throw.
            switch (DimensionsType)
            {
                case DimensionsType.ROUND:
                    return new RoundDimensionsStructure(0.0, 0.0, 0.0);
                case DimensionsType.RECTANGULAR:
                    return new RectangularDimensionsStructure(0.0, 0.0, 0.0, 0.0);
                default:
                    throw new Exception(UnknownErrors.CannotCreateDimensionsOfSpecifiedType);
            }
        }

        /// <summary>
        /// For RECTANGULAR, the constructor gets Dimension_1 in its first two slots and Dimension_2
        /// in its last two, and Dimension_3 is ignored. Dimension_3 is used only for ROUND.
        /// </summary>
        public static DimensionsStructure CreateDimensionsStructure(DimensionsType DimensionsType, double Dimension_1, double Dimension_2, double Dimension_3 = 0.0)
        {
            switch (DimensionsType)
            {
                case DimensionsType.ROUND:
                    return new RoundDimensionsStructure(Dimension_1, Dimension_2, Dimension_3);
                case DimensionsType.RECTANGULAR:
                    return new RectangularDimensionsStructure(Dimension_1, Dimension_1, Dimension_2, Dimension_2);
                default:
                    throw new Exception(UnknownErrors.CannotCreateDimensionsOfSpecifiedType);
            }
        }
        
        public static DimensionsStructure ReadDimensionsStructureNominal(StreamReader InputFile)
        {
            // Tokens are consumed in order through Pos: the first is the integer type code and the
            // rest are that type's values.
            var Tokens = CommonFunctions.ReadArrayOfTokens(InputFile);
            int Pos = 0;

            DimensionsType DimensionsType = (DimensionsType)Convert.ToInt32(Tokens[Pos++]);
            if (DimensionsType == DimensionsType.ROUND)
            {
                // Only the nominal diameter is read for a round section; the other properties keep
                // whatever the parameterless constructor gives them.
                return new RoundDimensionsStructure { DiameterNominal = ScalarValueUtils.ConvertToDouble(Tokens[Pos++]) };
            }
            else if (DimensionsType == DimensionsType.RECTANGULAR)
            {
                // The rectangular layout is the type code, then width, then height, so a line of
                // tokens 2 500 300 would give width 500 and height 300 if 2 were the RECTANGULAR
                // code.
                return new RectangularDimensionsStructure
                {
                    Width = ScalarValueUtils.ConvertToDouble(Tokens[Pos++]),
                    Height = ScalarValueUtils.ConvertToDouble(Tokens[Pos++])
                };
            }
            // Any type code other than round or rectangular goes to the empty-structure factory,
            // which throws for types it does not handle.
            return DimensionsStructure.CreateEmptyDimensionsStructure(DimensionsType);
        }

        public static bool DimensionTypesAreCompatible(DimensionsType DimensionsType1, DimensionsType DimensionsType2)
        {
            // NO_DIMENSIONS works as a wildcard: it matches every type, including itself. Round
            // and rectangular match only themselves.
            return DimensionsType1 == DimensionsType.NO_DIMENSIONS || DimensionsType2 == DimensionsType.NO_DIMENSIONS || DimensionsType1 == DimensionsType2;
        }

        public static bool DimensionTypesAreCompatible(DimensionsStructure DimensionsStructure1, DimensionsStructure DimensionsStructure2)
        {
            return DimensionTypesAreCompatible(DimensionsStructure1.DimensionsType, DimensionsStructure2.DimensionsType);
        }

        /// <summary>
        /// Corrected is passed by ref because the round branch may replace the object, not just
        /// change it. When the two types differ, nothing changes.
        /// </summary>
        public static void CorrectDimensions(ref DimensionsStructure Corrected, DimensionsStructure Sample)
        {
            if (Corrected.DimensionsType == DimensionsType.RECTANGULAR && Sample.DimensionsType == DimensionsType.RECTANGULAR)
            {
                // Only height grows to the larger of the two, and width is left as is. For
                // example, a corrected 400x200 against a sample 300x250 becomes 400x250, changed
                // in place.
                double NewHeight = Math.Max((Corrected as RectangularDimensionsStructure).Height, (Sample as RectangularDimensionsStructure).Height);
                (Corrected as RectangularDimensionsStructure).Height = NewHeight;
                return;
            }
            else if (Corrected.DimensionsType == DimensionsType.ROUND && Sample.DimensionsType == DimensionsType.ROUND)
            {
                double SampleDiameter = (Sample as RoundDimensionsStructure).DiameterNominal;
                // A clone of the sample replaces a smaller round diameter, so later changes to
                // Corrected do not reach Sample.
                if (Mathematics.CompareDoubles((Corrected as RoundDimensionsStructure).DiameterNominal, SampleDiameter) == -1)
                {
                    Corrected = Sample.Clone();
                }
            }
        }

        public double GetEquivalentCutArea()
        {
            // Uses the equivalent internal diameter, so round and rectangular sections give areas
            // on the same circular basis.
            return Mathematics.CalcCircleArea(DiameterEquivalentInternal);
        }

        public int CompareTo(DimensionsStructure obj)
        {
            // A new comparer is made for each call, so the ordering always uses the default
            // INTERNAL comparison type.
            DimensionsComparer comparer = new DimensionsComparer();
            return comparer.Compare(this, obj);
        }

        /// <summary>
        /// Orders sections by how close they are to square: NO_DIMENSIONS first, then round by cut
        /// area. Mixing round and rectangular throws.
        /// </summary>
        public static int SquareSimilarityComparison(DimensionsStructure DS1, DimensionsStructure DS2)
        {
            if (DS1.DimensionsType == DimensionsType.NO_DIMENSIONS)
            {
                if (DS2.DimensionsType == DimensionsType.NO_DIMENSIONS)
                    return 0;
                else
                    return -1;
            }

            if (DS2.DimensionsType == DimensionsType.NO_DIMENSIONS)
                return 1;

            if (DS1.DimensionsType == DimensionsType.RECTANGULAR && DS2.DimensionsType == DimensionsType.RECTANGULAR)
            {
                RectangularDimensionsStructure RDS1 = DS1 as RectangularDimensionsStructure;
                RectangularDimensionsStructure RDS2 = DS2 as RectangularDimensionsStructure;
                int Result;

                // The first key is the gap between height and width. A 300x300 section has gap 0
                // and so comes before 400x300, which has gap 100.
                Result = Mathematics.CompareDoubles(Math.Abs(RDS1.Height - RDS1.Width), Math.Abs(RDS2.Height - RDS2.Width));
                if (Result != 0)
                    return Result;
                // Ties on the gap are broken by width plus height, and then by height alone.
                Result = Mathematics.CompareDoubles(RDS1.Height + RDS1.Width, RDS2.Height + RDS2.Width);
                if (Result != 0)
                    return Result;

                return Mathematics.CompareDoubles(RDS1.Height, RDS2.Height);
            }
            else
            {
                if (DS1.DimensionsType == DimensionsType.ROUND && DS2.DimensionsType == DimensionsType.ROUND)
                {
                    return Mathematics.CompareDoubles(DS1.GetCutArea(), DS2.GetCutArea());
                }
                else
                {
                    throw new NotImplementedException("Ошибка - не реализовано сравнение размеров.");
                }
            }
        }

        /// <summary>
        /// Rectangles are compared side by side. For example, 500x300 against 400x250 gives 100 +
        /// 50 = 150. Round sections give the difference of nominal diameters.
        /// </summary>
        public static double GetManchattanDistance(DimensionsStructure DS1, DimensionsStructure DS2)
        {
            if (DS1.DimensionsType == DimensionsType.RECTANGULAR && DS2.DimensionsType == DimensionsType.RECTANGULAR)
            {
                RectangularDimensionsStructure RDS1 = DS1 as RectangularDimensionsStructure;
                RectangularDimensionsStructure RDS2 = DS2 as RectangularDimensionsStructure;
                return Math.Abs(RDS1.Height - RDS2.Height) + Math.Abs(RDS1.Width - RDS2.Width);
            }
            else if (DS1.DimensionsType == DimensionsType.ROUND && DS2.DimensionsType == DimensionsType.ROUND)
            {
                RoundDimensionsStructure RDS1 = DS1 as RoundDimensionsStructure;
                RoundDimensionsStructure RDS2 = DS2 as RoundDimensionsStructure;
                return Math.Abs(RDS1.DiameterNominal - RDS2.DiameterNominal);
            }
            else if ((DS1.DimensionsType == DimensionsType.RECTANGULAR && DS2.DimensionsType == DimensionsType.ROUND ||
                DS1.DimensionsType == DimensionsType.ROUND && DS2.DimensionsType == DimensionsType.RECTANGULAR))
            {
                // Mixed shapes use the difference of equivalent internal diameters, so the
                // distance stays on one scale. This check runs before the NO_DIMENSIONS branches,
                // but it cannot catch those cases.
                return Math.Abs(DS1.DiameterEquivalentInternal - DS2.DiameterEquivalentInternal);
            }
            else if (DS1.DimensionsType == DimensionsType.NO_DIMENSIONS)
            {
                if (DS2.DimensionsType == DimensionsType.NO_DIMENSIONS)
                    return 0.0d;
                else
                    return Constants.INFINITY;
            }
            else if (DS2.DimensionsType == DimensionsType.NO_DIMENSIONS)
            {
                return Constants.INFINITY;
            }
            else
            {
                throw new NotImplementedException("Ошибка - не реализовано сравнение размеров.");
            }
        }

        public static bool CheckConstraints(DimensionsStructure DS,
            DoubleConstraint HeightToWidthRatioLimit, 
            DoubleConstraint MaximalTubeWidth, 
            DoubleConstraint MaximalTubeHeight)
        {
            // Only rectangles are limited; round and empty sections always pass.
            if (DS.DimensionsType != DimensionsType.RECTANGULAR)
                return true;
            RectangularDimensionsStructure RDS = DS as RectangularDimensionsStructure;

            // The ratio limit is applied both ways, so a 600x200 section gives ratios 3 and 1/3.
            // An upper limit of 4 passes it whichever side is the width, while a limit of 2 fails
            // it.
            return  HeightToWidthRatioLimit.SuitsConstraint(RDS.Width / RDS.Height) && 
                    HeightToWidthRatioLimit.SuitsConstraint(RDS.Height / RDS.Width) && 
                    MaximalTubeWidth.SuitsConstraint(RDS.Width) && 
                    MaximalTubeHeight.SuitsConstraint(RDS.Height);
        }
    }

    /// <summary>
    /// Full ordering used by CompareTo. Sections of the same type compare by size. Across types,
    /// NO_DIMENSIONS comes first and the rest compare by cut area.
    /// </summary>
    class DimensionsComparer : IComparer<DimensionsStructure>
    {
        public int Compare(DimensionsStructure a, DimensionsStructure b)
        {
            if (a.DimensionsType == b.DimensionsType)
            {
                switch (a.DimensionsType)
                {
                    case DimensionsType.NO_DIMENSIONS:
                        return 0;

                    case DimensionsType.ROUND:
                        // ComparisonType picks internal or nominal diameter, and diameters within
                        // EPS of each other count as equal.
                        double dia = ComparisonType == DimensionsComparisonType.INTERNAL ? (a as RoundDimensionsStructure).DiameterInternal : (a as RoundDimensionsStructure).DiameterNominal;
                        double dib = ComparisonType == DimensionsComparisonType.INTERNAL ? (b as RoundDimensionsStructure).DiameterInternal : (b as RoundDimensionsStructure).DiameterNominal;
                        if (Math.Abs(dia - dib) < Constants.EPS)
                            return 0;
                        else
                            if (dia < dib)
                            return -1;
                        else
                            return 1;

                    case DimensionsType.RECTANGULAR:
                        RectangularDimensionsStructure rdsa = a as RectangularDimensionsStructure;
                        RectangularDimensionsStructure rdsb = b as RectangularDimensionsStructure;

                        // Two rectangles are equal only when both width and height lie within EPS.
                        // Otherwise the larger cut area wins, and when areas tie within EPS, the
                        // taller one wins.
                        if (Math.Abs(rdsa.Width - rdsb.Width) < Constants.EPS && Math.Abs(rdsa.Height - rdsb.Height) < Constants.EPS)
                        {
                            return 0;
                        }
                        else
                        {
                            double Res = rdsa.GetCutArea() - rdsb.GetCutArea();
                            if (Math.Abs(Res) > Constants.EPS)
                                return Math.Sign(Res);
                            else
                                return Math.Sign(rdsa.Height - rdsb.Height);
                        }

                }
            }
            else
            {
                if(a.DimensionsType == DimensionsType.NO_DIMENSIONS)
                {
                    return -1;
                }
                if (b.DimensionsType == DimensionsType.NO_DIMENSIONS)
                {
                    return 1;
                }

                return Mathematics.CompareDoubles(a.GetCutArea(), b.GetCutArea());
            }

            // Reached only when both sections share a type that the switch does not handle.
            throw new Exception(UnknownErrors.CannotCompareDimensions);
        }

        /// <summary>
        /// Partial ordering in which rectangles are ordered only when one is no larger in both
        /// sides.
        /// </summary>
        public PartialComparisonResult ComparePartial(DimensionsStructure a, DimensionsStructure b)
        {
            if ((a.DimensionsType == DimensionsType.ROUND && b.DimensionsType == DimensionsType.RECTANGULAR) ||
                (a.DimensionsType == DimensionsType.RECTANGULAR && b.DimensionsType == DimensionsType.ROUND))
            {
                // A round section and a rectangular one are never ordered against each other here,
                // unlike in Compare, which falls back to cut area.
                return PartialComparisonResult.INCOMPARABLE;
            }

            if (a.DimensionsType == DimensionsType.RECTANGULAR && b.DimensionsType == DimensionsType.RECTANGULAR)
            {
                RectangularDimensionsStructure rdsa = a as RectangularDimensionsStructure;
                RectangularDimensionsStructure rdsb = b as RectangularDimensionsStructure;
                int ResultWidth = Mathematics.CompareDoubles(rdsa.Width, rdsb.Width);
                int ResultHeight = Mathematics.CompareDoubles(rdsa.Height, rdsb.Height);

                if (ResultWidth == 0 && ResultHeight == 0)
                    return PartialComparisonResult.EQUAL;
                else
                        if (ResultWidth <= 0 && ResultHeight <= 0)
                    return PartialComparisonResult.LESS;
                else
                            if (ResultWidth >= 0 && ResultHeight >= 0)
                    return PartialComparisonResult.GREATER;
                return PartialComparisonResult.INCOMPARABLE;
            }

            // The -1, 0 or 1 from Compare is cast straight to the enum member with that numeric
            // value. This covers round against round and any pairing with NO_DIMENSIONS.
            return (PartialComparisonResult)(Compare(a, b));
        }

        /// <summary>
        /// Affects only the round branch of Compare. Rectangles always compare by width, height and
        /// cut area.
        /// </summary>
        public DimensionsComparisonType ComparisonType = DimensionsComparisonType.INTERNAL;
    }

    /// <summary>
    /// A one-sided bound on a double; the parameterless constructor makes a constraint that accepts
    /// every value.
    /// </summary>
    public class DoubleConstraint
    {
        public DoubleConstraintType ConstraintType { get; set; }
        public double ConstraintValue { get; set; }

        public DoubleConstraint() : this(DoubleConstraintType.NO_CONSTRAINT, 0.0) { }

        public DoubleConstraint(DoubleConstraintType constraintType, double constraintValue)
        {
            ConstraintType = constraintType;
            ConstraintValue = constraintValue;
        }

        public bool SuitsConstraint(double value)
        {
            // The bound is widened by EPS, so with an upper limit of 100 a value just above 100
            // but within EPS still passes. NO_CONSTRAINT and any other type never reject a value.
            if (ConstraintType == DoubleConstraintType.UPPER_LIMIT && value > ConstraintValue + Constants.EPS)
                return false;
            if (ConstraintType == DoubleConstraintType.LOWER_LIMIT && value < ConstraintValue - Constants.EPS)
                return false;
            return true;
        }
    }
}
