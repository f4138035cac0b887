/*
 * Sizes a VRF refrigerant network in a Revit model from its supply and return pipe trees. Two
 * depth-first gathering passes run first, supply and then return. They feed the calculator with
 * pipe lengths, elbow counts, refnet links, indoor unit heights and powers, and finally the
 * outdoor unit summary. Two write passes then apply the results: pipe diameters (liquid on supply,
 * gas on return), refnet models, elbow radii and the refrigerant charge. The supply pass must run
 * first, because return refnets are paired with supply refnets by discovery order and the outdoor
 * summary uses supply totals. The recursive methods share all state through instance fields that
 * are never cleared, so the write passes reuse maps built while gathering.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using PrivoNo.DB;
using PrivoNo.DB.EngineeringSystems;
using PrivoNo.Interface.Forms;
using PrivoNo.Library.Exceptions;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Parameters;
using PrivoNo.Settings;
using PrivoNo.Resources;
using PrivoNo.Utils;
using PrivoNo.Equipment;
using PrivoNo.Interface;

namespace PrivoNo.EngineeringSystems
{


    /// <summary>
    /// VRF system on top of the supply/return piping base; the supply tree is sized with liquid
    /// diameters and the return tree with gas diameters.
    /// </summary>
    public class VRFSystem : SupplyReturnPipingSystem
    {
        /// <summary>
        /// When true, a pipe or fitting at a tree start is not rejected, a pipe at an open end may
        /// be treated as the outdoor point, and the return pass stops at the outdoor point instead
        /// of walking on.
        /// </summary>
        private bool _IsJustCollecting;
        /// <summary>
        /// Snapshot of the running totals taken at each indoor unit found on the supply pass; their
        /// count and contents feed the outdoor unit's farthest-distance figures.
        /// </summary>
        private List<TraverseData> _IndoorUnits = new List<TraverseData>();
        /// <summary>
        /// One length per refnet or indoor unit found below a refnet: the run from its parent
        /// refnet, or the whole running total when the parent is the first refnet. The sum plus the
        /// first refnet's stored run is the total length reported for the outdoor unit.
        /// </summary>
        private List<double> _Lenghts = new List<double>();
        /// <summary>
        /// Scratch record filled just before each snapshot is stored in _RefnetsData or
        /// _IndoorUnits.
        /// </summary>
        private TraverseData _TraverseData;
        /// <summary>
        /// Running pipe length in meters since the last reset at a refnet or indoor unit; restored
        /// from a refnet's snapshot when a branch below it starts.
        /// </summary>
        private double _SummaryLenght;
        /// <summary>
        /// Elbows on the current run: counted by the main pass only before the first refnet on a
        /// path, and by the child search on every supply run.
        /// </summary>
        private int _InnerTurnsCount;
        /// <summary>
        /// Refnets passed on the current path; incremented at each supply refnet before its
        /// snapshot is taken, then reset.
        /// </summary>
        private int _RefnetsCount;
        /// <summary>
        /// Set to the outdoor unit when it is met and to each refnet as the walk leaves it; an
        /// indoor unit reached while it still equals _OuterUnitId is rejected.
        /// </summary>
        private int _ParentId;  //Вершина-предок
        /// <summary>
        /// Id of the outdoor unit family, or of the open-ended pipe treated as the outdoor point
        /// when only collecting.
        /// </summary>
        private int _OuterUnitId;

        /// <summary>
        /// Running totals at each supply refnet, keyed by element id; the first snapshot stored for
        /// an id is kept and later ones are skipped.
        /// </summary>
        private Dictionary<int, TraverseData> _RefnetsData = new Dictionary<int, TraverseData>();
        /// <summary>
        /// The key is the value of _RefsCounter when the refnet was met on the supply pass; the
        /// return pass reads it with the same counter to find each gas refnet's liquid partner.
        /// </summary>
        private Dictionary<int, int> _IndexRefnet = new Dictionary<int, int>();    //Номера рефнетов в дереве, начиная с первого
        /// <summary>
        /// The first gas refnet maps to _FirstFreonRefnetId; the rest map by discovery index.
        /// </summary>
        private Dictionary<int, int> _ReturnRefnets = new Dictionary<int, int>();  //Рефнет обратки : соответствующий ему рефнет подачи

        /// <summary>
        /// The value is the id returned by the child search that collected the pipe: the refnet or
        /// indoor unit it leads to, 0 if none was found, or on the return pass the paired supply
        /// refnet. The write pass uses it as the key into the result.
        /// </summary>
        private Dictionary<int, int> _PipeChild = new Dictionary<int, int>();       //Конкретная труба : рефнет, из которого она идет
        /// <summary>
        /// Refnet id to the refnets and indoor units found directly below it; lets the main pass
        /// set _ParentId to the refnet above the one it reaches.
        /// </summary>
        private Dictionary<int, List<int>> _RefnetChildren = new Dictionary<int, List<int>>();

        /// <summary>
        /// Pipe ids collected by one child search; mapped into _PipeChild and cleared after each
        /// search.
        /// </summary>
        private List<int> _Pipes = new List<int>();

        /// <summary>
        /// Kilowatt sums of indoor unit heating and cooling powers, passed to the outdoor unit
        /// calculation.
        /// </summary>
        private double _HeatingPowerSum;
        private double _CoolingPowerSum;

        private int _FirstFreonRefnetId;       //самый первый рефнет (из Supply в сторону Return)
        /// <summary>
        /// First refnet met on the return pass; paired with the first supply refnet.
        /// </summary>
        private int _FirstGasRefnetId;
        
        /// <summary>
        /// Outdoor elevation in meters, from the unit's location point or from the open pipe
        /// connector; indoor unit heights are compared with it.
        /// </summary>
        private double _OuterUnitHeight;
        /// <summary>
        /// Set when an outdoor unit family is met, or after the open-pipe summary is written, so
        /// that summary is written only once.
        /// </summary>
        private bool _IsOuterBlockExist;
        
        /// <summary>
        /// Discovery index for refnets: counts up on the supply pass, restarts at 0 when the return
        /// pass meets an outdoor unit family, then counts up again to look up supply partners.
        /// </summary>
        private int _RefsCounter;
        /// <summary>
        /// Indoor unit elevations in meters. Only the minimum and maximum are read, so equal
        /// heights stored once change nothing. The set needs at least one value before the return
        /// pass reaches the outdoor point, since Enumerable.Max and Min throw on an empty sequence.
        /// </summary>
        private HashSet<double> _UnitLocations = new HashSet<double>();

        /// <summary>
        /// Pipe length in meters walked by the main pass since the last refnet or indoor unit;
        /// passed to AddRefnet and then zeroed.
        /// </summary>
        private double _InnerLenght;

        /// <summary>
        /// The getter casts the base calculator, which InitCalculator sets to a
        /// VRFSystemCalculator.
        /// </summary>
        public VRFSystemCalculator Calculator
        {
            get { return (VRFSystemCalculator)base.Calculator; }
            set { base.Calculator = value; }
        }
  

        public  VRFSystem(UIApplication app, CalculationType calculationType, bool isJustCollecting = false)
            : base(app, calculationType)
        {
            _IsJustCollecting = isJustCollecting;
        }

        protected override void InitCalculator()
        {
            Calculator = new VRFSystemCalculator();
            base.InitCalculator();
        }

        /// <summary>
        /// Reads the design temperatures from the project information element, converted from
        /// internal units to Celsius, and the two humidities as stored. All eight go to the
        /// calculator in one call.
        /// </summary>
        protected override void AddSystemCommonParameters()
        {
            // Загружает данные о климатических условиях
            var projectCategory = new FilteredElementCollector(RevitDocument).OfClass(typeof(ProjectInfo));
            var projectInfo = new CloudElement(projectCategory.FirstOrDefault());    // Elem_ProjectInfo

            // Температура сухого воздуха внутри помещения в режиме охлаждения
            double tInCoolingDryBulb = UnitUtils.ConvertFromInternalUnits(projectInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE).FindParameterInElement(projectCategory.FirstOrDefault()).AsDouble(), UnitTypeId.Celsius);
            // Температура мокрого воздуха внутри помещения в режиме охлаждения
            double tInCoolingWetBulb = UnitUtils.ConvertFromInternalUnits(projectInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE).FindParameterInElement(projectCategory.FirstOrDefault()).AsDouble(), UnitTypeId.Celsius);
            // Температура сухого воздуха снаружи помещения в режиме охлаждения
            double tOutCoolingDryBulb = UnitUtils.ConvertFromInternalUnits(projectInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE).FindParameterInElement(projectCategory.FirstOrDefault()).AsDouble(), UnitTypeId.Celsius);
            // Влажность в режиме холодоснабжения            
            double humidityCooling = projectInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_COOLING_HUMIDITY).FindParameterInElement(projectCategory.FirstOrDefault()).AsDouble();

            // Температура сухого воздуха внутри помещения в режиме обогрева
            double tInHeatingDryBulb = UnitUtils.ConvertFromInternalUnits(projectInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE).FindParameterInElement(projectCategory.FirstOrDefault()).AsDouble(), UnitTypeId.Celsius);
            // Температура сухого воздуха снаружи помещения в режиме обогрева
            double tOutHeatingDryBulb = UnitUtils.ConvertFromInternalUnits(projectInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE).FindParameterInElement(projectCategory.FirstOrDefault()).AsDouble(), UnitTypeId.Celsius);
            // Температура мокрого воздуха снаружи помещения в режиме обогрева
            double tOutHeatingWetBulb = UnitUtils.ConvertFromInternalUnits(projectInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE).FindParameterInElement(projectCategory.FirstOrDefault()).AsDouble(), UnitTypeId.Celsius);
            // Влажность в режиме обогрева
            double humidityHeating = projectInfo.GetParameter(CloudParameters.HCP_VRF_SYSTEM_HEATING_HUMIDITY).FindParameterInElement(projectCategory.FirstOrDefault()).AsDouble();

            Calculator.AddVRFCommonParameters(tInCoolingDryBulb, tInCoolingWetBulb, tOutCoolingDryBulb, humidityCooling,
                                              tInHeatingDryBulb, tOutHeatingDryBulb, tOutHeatingWetBulb, humidityHeating);
        }

        /// <summary>
        /// The supply pass must come first: the return pass pairs refnets by the discovery order
        /// recorded here and builds the outdoor summary from supply totals.
        /// </summary>
        protected override void AddElementsRecursively()
        {
            TraverseNode_FillData(SupplySystemTree.StartingTreeNode, 1, 1, false, false);
            TraverseNode_FillData(ReturnSystemTree.StartingTreeNode, 1, 1, true, false);
        }
        

        /// <summary>
        /// Depth-first gathering walk. On the supply pass (inverse false) it accumulates pipe
        /// lengths and elbows, snapshots them at refnets, searches each refnet's branches with
        /// FindRefnetChildren and reports the refnets. On the return pass it pairs gas refnets and,
        /// at the outdoor point, reports the system summary. Every visited element is then linked
        /// to its predecessor in the calculator.
        /// </summary>
        protected void TraverseNode_FillData(TreeNode node, int previousElementID, int depth, bool inverse, bool isFirstRefnetFound)
        {
            int elementId = node.Id.IntegerValue;
            Element element = RevitDocument.GetElement(node.Id);
            var elem = new EngineeringSystemElement(element, this);
            string elementClassName = element.GetType().Name;
            int catId = element.Category == null ? -1: element.Category.Id.IntegerValue;            

            // Only the two start nodes are checked: a pipe or pipe fitting there means the tree
            // begins at an open end rather than at equipment.
            if (elementId == SupplySystemTree.StartingTreeNode.Id.IntegerValue || elementId == ReturnSystemTree.StartingTreeNode.Id.IntegerValue)
            {
                // Если при расчете выбрана проверка разомкнутости - выкидываем ошибку
                if (!_IsJustCollecting)
                {
                    if ((elementClassName == "FamilyInstance" && catId == (int)BuiltInCategory.OST_PipeFitting) || elementClassName == "Pipe")
                    { throw new KnownErrorException(KnownErrors.VRFSystemHasOpenedEnds); }
                }                
            }

            // Для рефнетов очищаем данные, чтобы корректно подсчитывать трубы для сегментов после развилок.
            if (_RefnetsData.ContainsKey(previousElementID) && previousElementID != _FirstFreonRefnetId && inverse == false)
            {
                // When the walk leaves a supply refnet other than the first, the totals return to
                // that refnet's snapshot. Each branch then starts from the length up to the fork,
                // not from the previous branch's total; children of the first refnet continue from
                // zero.
                _SummaryLenght = _RefnetsData[previousElementID].summaryLenght;
                _InnerTurnsCount = _RefnetsData[previousElementID].innerTurnsCount;
                _RefnetsCount = _RefnetsData[previousElementID].refnetsCount;
            }

            if (elementClassName == "Pipe")
            {
                // Lengths are in meters, and the same pipe length goes into both the branch total
                // and the run since the last refnet.
                _SummaryLenght += (element as Pipe).get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble().ConvertFromInternalUnits(UnitTypeId.Meters);
                _InnerLenght += (element as Pipe).get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble().ConvertFromInternalUnits(UnitTypeId.Meters);

                List<CloudConnector> Connectors = elem.GetConnectors();    //строит план, без этоо не видит коннекторы
                ElementId thisPrevElem = new ElementId(previousElementID);
                var fromElem = new CloudElement(RevitDocument.GetElement(thisPrevElem));

                foreach (CloudConnector connector in Connectors)    // this can get the connector of family instance elements both from the panel
                {                                                            // which represents the element and with the code above
                    // A connector counts as an open end when it is unconnected or joined to the
                    // start element of either tree.
                    if (!connector.Connector.IsConnected || IsConnectedToFirstElement(connector.Connector, SupplySystemTree.StartingTreeNode.Id) || IsConnectedToFirstElement(connector.Connector, ReturnSystemTree.StartingTreeNode.Id))
                    {

                        // When only collecting, with no outdoor unit family found yet, the
                        // connector height of such a pipe becomes the outdoor elevation. On the
                        // supply pass the flag stays false here, so each such pipe overwrites the
                        // height.
                        if (_IsJustCollecting && !_IsOuterBlockExist)
                        {
                            _OuterUnitHeight = UnitUtils.ConvertFromInternalUnits(connector.Connector.Origin.Z, UnitTypeId.Meters);
                            _OuterUnitId = elementId;
                            _ParentId = _OuterUnitId;

                            //hack: просто записываем данные для вывода в панель
                            //      для этого нужно чтобы внешний блок был первый в обходе, без него в контейнер не понятно куда их записать
                            if (inverse)
                            {
                                double vertUnitsDist = 0;

                                // Spread of indoor unit heights, max minus min; heights 2.0, 5.5
                                // and 8.0 m give 6.0 m.
                                double lenghtMax = _UnitLocations.Max() - _UnitLocations.Min();
                                if (lenghtMax < 0)
                                { lenghtMax *= -1; }

                                // Vertical distance from the lowest indoor unit up to the outdoor
                                // point, counted only when that unit is lower: outdoor 10 m and
                                // lowest unit 2 m give 8 m; outdoor 1 m gives 0.
                                if (_UnitLocations.Min() < _OuterUnitHeight)
                                {
                                    vertUnitsDist = _OuterUnitHeight - _UnitLocations.Min();

                                    if (vertUnitsDist < 0)
                                    { vertUnitsDist *= -1; }
                                }

                                double summaryLenght = _Lenghts.Sum() + _RefnetsData[_FirstFreonRefnetId].summaryLenght; // самая длинная ветка - сумма длин до наиболее удаленного от центрального блока элемента + длина обвязки от центрального блока
                                double innerLenght = Calculator.GetFarthestDistance(_IndoorUnits, _RefnetsData[_FirstFreonRefnetId]);

                                double longestSummaryLenght = Calculator.CalcFarthestDistance(_IndoorUnits, _RefnetsData[_FirstFreonRefnetId]);  //самая длинная магистраль - должна заменить summaryLenght    
                                double lngstInnerLenght = Calculator.CalcFarthestDistance(_IndoorUnits);

                                // Reports the summary without sizing, then returns, so on this
                                // pass this pipe is not linked and its children are not walked.
                                Calculator.AddOutdoorUnitWithoutCalculation(
                                                                          elem, 
                                                                          summaryLenght, 
                                                                          longestSummaryLenght, 
                                                                          innerLenght, 
                                                                          lngstInnerLenght, 
                                                                          lenghtMax, 
                                                                          vertUnitsDist, 
                                                                          _IndoorUnits.Count, 
                                                                          _CoolingPowerSum, 
                                                                          _HeatingPowerSum);
                                _IsOuterBlockExist = true;
                                return;
                            }
                        }
                    }
                }
            }
            else if (elementClassName == "FamilyInstance" && elem.Is(EquipmentTypes.ET_VRF_INDOOR_UNIT))
            {
                // In the main supply pass an indoor unit is only a branch end, since the child
                // search has already reported it. If no refnet has been passed since the outdoor
                // unit was met, the connection is rejected; otherwise all running totals restart.
                if (inverse == false)
                {
                    if (_ParentId == _OuterUnitId)
                    {
                        throw new KnownErrorException(string.Format(KnownErrors.VRFSystemWrongUnitsConnection, elementId));
                    }
                    _SummaryLenght = 0;
                    _InnerTurnsCount = 0;
                    _RefnetsCount = 0;
                    _InnerLenght = 0;
                }
            }
            else if (elementClassName == "FamilyInstance" && elem.Is(EquipmentTypes.ET_VRF_REFNET))
            {
                if (inverse == false)
                {
                    bool isFirstRefnet = false;
                    // The field check makes the first supply refnet unique for the whole run; it
                    // gets discovery index 0, and its subtree sees isFirstRefnetFound as true.
                    if (isFirstRefnetFound == false && _FirstFreonRefnetId == 0)
                    {
                        isFirstRefnetFound = true;
                        isFirstRefnet = true;
                        _FirstFreonRefnetId = elementId;    //первый рефнет                     
                        _IndexRefnet.Add(_RefsCounter, _FirstFreonRefnetId);
                        _RefsCounter++;
                    }

                    _RefnetsCount++;
                    //записываем данные чтобы их не потерять
                    _TraverseData.summaryLenght = _SummaryLenght;
                    _TraverseData.innerTurnsCount = _InnerTurnsCount;
                    _TraverseData.refnetsCount = _RefnetsCount;
                    // For refnets below the first, the child search has already stored a snapshot
                    // for this id, so that earlier one is kept and this one is ignored.
                    if (!_RefnetsData.ContainsKey(elementId))
                    {
                        _RefnetsData.Add(elementId, _TraverseData);
                    }

                    //hack: если второй рефнет, поставим ему в предки первый.
                    foreach (int parent in _RefnetChildren.Keys)
                    {
                        // Scans every recorded child list; the refnet that lists this one becomes
                        // _ParentId, so AddRefnet gets the refnet above it, not whichever refnet
                        // the walk left last.
                        foreach (int child in _RefnetChildren[parent])
                        {
                            if (child == elementId)
                            {
                                if (parent != _ParentId)
                                {
                                    _ParentId = parent;
                                }
                            }
                        }
                    }


                    // Totals are cleared before the branch search. For refnets other than the
                    // first, the search restores them from this refnet's snapshot at the first
                    // pipe and subtracts that snapshot again to get each branch length.
                    _SummaryLenght = 0;
                    _InnerTurnsCount = 0;
                    _RefnetsCount = 0;

                    int pipeChildId = 0;
                    int refnetChildId = 0;

                    //Выше идет этот рефнет. Ищем его дочерние объекты и присваиваем id, которые не найдены в элементах, идущих выше            

                    foreach (TreeNode nd in node.ChildNodes)      //Работает при обходе вниз, на входном блоке
                    {
                        // The first branch whose search returns is stored as pipeChildId, and each
                        // later branch overwrites refnetChildId, so with three branches only the
                        // last is kept. Pipes from each search are mapped to what it found;
                        // Dictionary.Add throws if a pipe id is already mapped.
                        if (pipeChildId == 0)
                        {
                            pipeChildId = FindRefnetChildren(nd, 0, inverse, elementId, 0);
                            foreach (int pipeId in _Pipes)      //Выше идет эта труба. У верхней трубы его будет ребенком         
                            {
                                _PipeChild.Add(pipeId, pipeChildId);
                            }
                            _Pipes.Clear();
                        }
                        else
                        {
                            refnetChildId = FindRefnetChildren(nd, 0, inverse, elementId, 0);
                            foreach (int pipeId in _Pipes)      //Выше идет эта труба. У верхней трубы его будет ребенком         
                            {
                                _PipeChild.Add(pipeId, refnetChildId);
                            }
                            _Pipes.Clear();
                        }
                    }
                    // Sends the refnet with the pipe length walked since the last reset, the turns
                    // from its snapshot, both child ids and the parent chosen above; _InnerLenght
                    // then restarts.
                    Calculator.AddRefnet(elementId, _InnerLenght, _RefnetsData[elementId].innerTurnsCount, pipeChildId, refnetChildId, isFirstRefnet, _ParentId);
                    _InnerLenght = 0;
                }
                else
                {
                    // Once the outdoor unit has reset the counter, the first gas refnet pairs with
                    // the first supply refnet and moves the counter to 1. Gas refnets found by the
                    // child search then read slots 1, 2 and so on.
                    if (isFirstRefnetFound == false && _FirstGasRefnetId == 0)
                    {
                        isFirstRefnetFound = true;
                        _FirstGasRefnetId = elementId;  //первый рефнет (Return)                     
                        _ReturnRefnets[elementId] = _FirstFreonRefnetId;
                        _RefsCounter++;
                    }

                    int pipeChildId = 0;
                    int refnetChildId = 0;

                    // On the return pass the branch search only pairs refnets and maps gas pipes;
                    // nothing is reported to the calculator.
                    foreach (TreeNode nd in node.ChildNodes)      //Работает при обходе вниз, на входном блоке
                    {
                        if (pipeChildId == 0)
                        {
                            pipeChildId = FindRefnetChildren(nd, 0, inverse, elementId, 0);
                            foreach (int pipeId in _Pipes)      //Выше идет эта труба. У верхней трубы его будет ребенком         
                            {
                                _PipeChild.Add(pipeId, pipeChildId);
                            }
                            _Pipes.Clear();
                        }
                        else
                        {
                            refnetChildId = FindRefnetChildren(nd, 0, inverse, elementId, 0);
                            foreach (int pipeId in _Pipes)      //Выше идет эта труба. У верхней трубы его будет ребенком         
                            {
                                _PipeChild.Add(pipeId, refnetChildId);
                            }
                            _Pipes.Clear();
                        }
                    }
                }

                // Leaving a refnet on either pass makes it the parent for what follows.
                _ParentId = elementId;
            }
            // Вычисляем суммарную длину обвязки от наружного до внутреннего блока и считаем количество изгибов:
            else if (elementClassName == "FamilyInstance" && catId == (int)BuiltInCategory.OST_PipeFitting)
            {
                // On either pass the main walk counts elbows only before any refnet on this path;
                // below that, the child search counts them. A fitting family with no part type
                // stops the walk.
                if (isFirstRefnetFound == false)
                {
                    FamilyInstance fitting = element as FamilyInstance;
                    if (fitting.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE) == null)
                    {
                        throw new KnownErrorException(string.Format(KnownErrors.NoTypeSpecifiedForFitting, elementId));
                    }
                    else if (fitting.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE).AsInteger() == (int)PartType.Elbow)
                    {
                        _InnerTurnsCount++;
                    }
                }
            }
            // Вычисляем координаты расположения наружного блока
            else if (elementClassName == "FamilyInstance" && catId == (int)BuiltInCategory.OST_MechanicalEquipment && elem.Is(EquipmentTypes.ET_VRF_OUTDOOR_UNIT))
            {
                // The outdoor unit's location point gives the outdoor elevation, and the unit
                // becomes the parent until the first refnet.
                LocationPoint lp = elem.Element.Location as LocationPoint;
                //точка расположения наружного блока
                _OuterUnitHeight = UnitUtils.ConvertFromInternalUnits(lp.Point.Z, UnitTypeId.Meters);
                _OuterUnitId = elementId;
                _ParentId = _OuterUnitId;
                _IsOuterBlockExist = true;

                // On the return pass the summary is built here from supply totals, and the
                // discovery counter restarts so gas refnets pair in the same order.
                if (inverse)
                {
                    _RefsCounter = 0;
                    double vertUnitsDist = 0;

                    double lenghtMax = _UnitLocations.Max() - _UnitLocations.Min();
                    if (lenghtMax < 0)
                    { lenghtMax *= -1; }

                    if (_UnitLocations.Min() < _OuterUnitHeight)
                    {
                        vertUnitsDist = _OuterUnitHeight - _UnitLocations.Min();

                        if (vertUnitsDist < 0)
                        { vertUnitsDist *= -1; }
                    }


                    // Needs a recorded first supply refnet, because the dictionary indexer throws
                    // for a missing key. Example: branch lengths 3, 4 and 2.5 m with 12 m stored
                    // for the first refnet give 21.5 m.
                    double summaryLenght = _Lenghts.Sum() + _RefnetsData[_FirstFreonRefnetId].summaryLenght; // самая длинная ветка - сумма длин до наиболее удаленного от центрального блока элемента + длина обвязки от центрального блока
                    double innerLenght = Calculator.GetFarthestDistance(_IndoorUnits, _RefnetsData[_FirstFreonRefnetId]);

                    double longestSummaryLenght = Calculator.CalcFarthestDistance(_IndoorUnits, _RefnetsData[_FirstFreonRefnetId]);  //самая длинная магистраль - должна заменить summaryLenght    
                    double lngstInnerLenght = Calculator.CalcFarthestDistance(_IndoorUnits);                                          //Самая длинная обвязка

                    // Рассчет и запись исходных данных в параметры наружного блока
                    Calculator.AddOutdoorUnit(elem,
                                              summaryLenght,
                                              longestSummaryLenght,
                                              innerLenght,
                                              lngstInnerLenght,
                                              lenghtMax,
                                              vertUnitsDist,
                                              _IndoorUnits.Count,
                                              _CoolingPowerSum,
                                              _HeatingPowerSum);

                    if (_IsJustCollecting)
                    {
                        return;
                    }
                }
            }
           

            //Общие параметры труб
            if (!inverse)   //write from Outer to indoor unit 
            {
                Calculator.ConnectWithOutputElement(previousElementID, elementId);
            }
            else
            {
                // On the return pass the arguments are swapped, so the link runs from this element
                // back to the one before it.
                Calculator.ConnectWithOutputElement(elementId, previousElementID);
            }


            // isFirstRefnetFound is passed down by value, so setting it at a refnet affects only
            // that refnet's subtree.
            foreach (TreeNode nd in node.ChildNodes)
            {
                TraverseNode_FillData(nd, elementId, depth + 1, inverse, isFirstRefnetFound);
            }
        }





        /// <summary>
        /// Walks down one branch below a refnet until it meets a refnet or an indoor unit
        /// (mechanical equipment). It returns that element's id, or 0 if none is found. Once the id
        /// is set, every further call returns it at once, so the rest of that branch is skipped.
        /// Along the way it collects pipe ids and length and counts elbows. On the supply pass it
        /// also records the found element's snapshot and branch length, and for an indoor unit its
        /// heights, powers and calculator entry. parentId is 0 only on the first call; after that
        /// it holds the refnet the search started from.
        /// </summary>
        private int FindRefnetChildren(TreeNode node, int childNodeId, bool inverse, int previousElementID, int parentId)
        {
            if (childNodeId == 0)
            {
                Element element = RevitDocument.GetElement(node.Id);
                int elementId = element.Id.IntegerValue;

                var elem = new CloudElement(element);
                string elementClassName = element.GetType().Name;
                int catId = element.Category == null ? -1 : element.Category.Id.IntegerValue;

                if (parentId == 0)
                {
                    parentId = previousElementID;

                    if (!_RefnetChildren.ContainsKey(parentId))
                    {
                        _RefnetChildren.Add(parentId, new List<int>());
                    }
                }

                if (elementClassName == "Pipe")
                {
                    //Для рефнетов очищаем данные, чтобы корректно подсчитывать трубы для сегментов после развилок.
                    if (_RefnetsData.ContainsKey(previousElementID) && previousElementID != _FirstFreonRefnetId && inverse == false)
                    {
                        _SummaryLenght = _RefnetsData[previousElementID].summaryLenght;
                        _InnerTurnsCount = _RefnetsData[previousElementID].innerTurnsCount;
                        _RefnetsCount = _RefnetsData[previousElementID].refnetsCount;
                    }

                    // The pipe id waits in _Pipes until the caller maps it to whatever this search
                    // finds.
                    _Pipes.Add(element.Id.IntegerValue);
                    _SummaryLenght += (element as Pipe).get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble().ConvertFromInternalUnits(UnitTypeId.Meters);
                }
                else if (elementClassName == "FamilyInstance")
                {
                    if (elem.Is(EquipmentTypes.ET_VRF_REFNET) || (catId == (int)BuiltInCategory.OST_MechanicalEquipment && elem.Is(EquipmentTypes.ET_VRF_INDOOR_UNIT)))
                    {
                        // The found element is listed under the starting refnet, and its id stops
                        // further descent.
                        _RefnetChildren[parentId].Add(elementId);

                        childNodeId = elementId;

                        if (elem.Is(EquipmentTypes.ET_VRF_REFNET))
                        {
                            if (!inverse)
                            {
                                // The refnet gets the next discovery index, so the order in which
                                // supply searches meet refnets sets the pairing used on the return
                                // pass.
                                _IndexRefnet.Add(_RefsCounter, elementId);
                                _RefsCounter++;


                                // Branch length from the parent refnet is the running total minus
                                // the parent's snapshot: 18 m here with 12 m stored for the parent
                                // gives 6 m.
                                double subSummaryLenght = _SummaryLenght;
                                subSummaryLenght -= _RefnetsData[parentId].summaryLenght;

                                //записываем данные чтобы их не потерять
                                _TraverseData.summaryLenght = _SummaryLenght;
                                _TraverseData.innerTurnsCount = _InnerTurnsCount;
                                _TraverseData.refnetsCount = _RefnetsCount;

                                // Stored before the main pass reaches this refnet, so this is the
                                // snapshot that is kept.
                                if (!_RefnetsData.ContainsKey(elementId))
                                {
                                    _RefnetsData.Add(elementId, _TraverseData);
                                }

                                // Below the first refnet the running total already starts at zero,
                                // so it is used as the branch length without subtraction.
                                if (parentId != _FirstFreonRefnetId)
                                {
                                    _Lenghts.Add(subSummaryLenght);
                                }
                                else
                                {
                                    _Lenghts.Add(_SummaryLenght);
                                }
                                _SummaryLenght = 0;
                                _InnerTurnsCount = 0;
                                _RefnetsCount = 0;
                                             
                            }
                            else
                            {                            
                                // The gas refnet takes the supply refnet with the same discovery
                                // index, and that supply id is returned, so gas pipes above it map
                                // to the supply refnet's result entry. The indexer throws if the
                                // return tree yields more refnets than were indexed.
                                childNodeId = _IndexRefnet[_RefsCounter];
                                _ReturnRefnets[elementId] = childNodeId;
                                _RefsCounter++;
                            } 
                        }
                        else if (elem.Is(EquipmentTypes.ET_VRF_INDOOR_UNIT) && !inverse)
                        {
                            // Turns and length are made relative to the parent refnet by
                            // subtracting its snapshot, except below the first refnet, where they
                            // already start at zero.
                            int innerTurnsCount = _InnerTurnsCount;

                            double indUnitsHeight = UnitUtils.ConvertFromInternalUnits((element.Location as LocationPoint).Point.Z, UnitTypeId.Meters);
                            _UnitLocations.Add(indUnitsHeight);

                            double subSummaryLenght = _SummaryLenght;

                            // The first refnet's stored run plus the current running total: 12 m
                            // stored and 7 m running give 19 m, passed as the last AddIndoorUnit
                            // argument.
                            double fromFirstRefnetToIndUnit = _RefnetsData[_FirstFreonRefnetId].summaryLenght + _SummaryLenght;
                            if (parentId != _FirstFreonRefnetId)
                            {
                                subSummaryLenght -= _RefnetsData[parentId].summaryLenght;
                                innerTurnsCount -= _RefnetsData[parentId].innerTurnsCount;
                            }

                            //Проверяем есть ли разница у высоты наружного блока с данным блоком
                            double vertIndUnitsUpperDist = 0;
                            double vertIndUnitsLowerDist = 0;
                            // At most one of the two distances is non-zero. Outdoor 10 m and unit
                            // 4 m give upper 6 m; unit 13 m gives lower 3 m; equal heights give 0
                            // for both.
                            if (indUnitsHeight <= _OuterUnitHeight)
                            {
                                vertIndUnitsUpperDist = _OuterUnitHeight - indUnitsHeight;
                                if (vertIndUnitsUpperDist < 0)
                                {
                                    vertIndUnitsUpperDist *= -1;
                                }
                            }
                            else if (indUnitsHeight >= _OuterUnitHeight)
                            {
                                vertIndUnitsLowerDist = indUnitsHeight - _OuterUnitHeight;
                                if (vertIndUnitsLowerDist < 0)
                                {
                                    vertIndUnitsLowerDist *= -1;
                                }
                            }

                            // Powers are converted to kilowatts and summed over every indoor unit
                            // met on the supply pass.
                            _CoolingPowerSum += elem.GetParameter(CloudParameters.HCP_EQUIPMENT_COOLING_POWER).ConvertValueTo(UnitTypeId.Kilowatts);
                            _HeatingPowerSum += elem.GetParameter(CloudParameters.HCP_EQUIPMENT_HEATING_POWER).ConvertValueTo(UnitTypeId.Kilowatts);

                            //записываем данные чтобы их не потерять
                            _TraverseData.summaryLenght = _SummaryLenght;
                            _TraverseData.innerTurnsCount = _InnerTurnsCount;
                            _TraverseData.refnetsCount = _RefnetsCount;

                            // The branch length goes into _Lenghts and the unadjusted totals into
                            // _IndoorUnits before the calculator call; the totals then restart for
                            // the next branch.
                            _Lenghts.Add(subSummaryLenght);
                            _IndoorUnits.Add(_TraverseData);

                            Calculator.AddIndoorUnit(elem,
                                                     subSummaryLenght,
                                                     innerTurnsCount,
                                                     parentId,
                                                     vertIndUnitsUpperDist,
                                                     vertIndUnitsLowerDist,
                                                     fromFirstRefnetToIndUnit);

                            _SummaryLenght = 0;
                            _InnerTurnsCount = 0;
                            _RefnetsCount = 0;
                        }
                    }
                    //Добавляем изгиб к длине                   
                    else if (catId == (int)BuiltInCategory.OST_PipeFitting && !inverse)
                    {
                        // Elbows are counted on every supply search; a fitting family without a
                        // part type stops the walk.
                        FamilyInstance fitting = element as FamilyInstance; 
                        if (fitting.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE) == null)
                        {
                            throw new KnownErrorException(string.Format(KnownErrors.NoTypeSpecifiedForFitting, element.Id.IntegerValue));
                        }
                        else if (fitting.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE).AsInteger() == (int)PartType.Elbow)
                        {
                            _InnerTurnsCount++;
                        }
                    }
                }            

                foreach (TreeNode nd in node.ChildNodes)
                {
                    childNodeId = FindRefnetChildren(nd, childNodeId, inverse, elementId, parentId);
                }
            }

            return childNodeId;
        }




        /// <summary>
        /// Counts every pipe in the document whose system name equals the supply or return system
        /// name; matching is by name only.
        /// </summary>
        public override int ElementsCountInCalculationResult(object calculationResult)
        {
            int res = 0;
            var fec = new FilteredElementCollector(RevitDocument);
            var pipes = fec.OfCategory(BuiltInCategory.OST_PipeCurves);
            foreach (Element e in pipes)
            {
                if (e is MEPCurve mepcurve)
                {
                    //сравнение для труб subtype
                    if (mepcurve.MEPSystem != null)
                    {
                        if (mepcurve.MEPSystem.Name == SupplySystemTree.MEPSystem.Name || mepcurve.MEPSystem.Name == ReturnSystemTree.MEPSystem.Name)
                        {
                            res++;
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Writes the refrigerant charge in kilograms to both systems, then walks both trees. The
        /// walks use _PipeChild, _ReturnRefnets and _FirstFreonRefnetId as filled by the gathering
        /// passes.
        /// </summary>
        protected override void SaveCalculationResultInternal(dynamic calculationResult)
        {
            //запись итоговых значений в модель
            var thisSupSys = new CloudElement(base.SupplySystemTree.MEPSystem);
            var thisRetSys = new CloudElement(ReturnSystemTree.MEPSystem);


            var freonParSup = thisSupSys.GetParameter(CloudParameters.HCP_VRF_SYSTEM_FREON_CHARGE);
            freonParSup.Set((double)calculationResult.freonCharge, UnitTypeId.Kilograms);

            var freonParRet = thisRetSys.GetParameter(CloudParameters.HCP_VRF_SYSTEM_FREON_CHARGE);
            freonParRet.Set((double)calculationResult.freonCharge, UnitTypeId.Kilograms);


            //Пишем размеры труб
            TraverseNode_WriteData(SupplySystemTree.StartingTreeNode, 1, 0, false, calculationResult, false);
            TraverseNode_WriteData(ReturnSystemTree.StartingTreeNode, 1, 0, true, calculationResult, false);
        }


        /// <summary>
        /// Depth-first walk that applies the result. Each pipe gets the first segment size within
        /// Constants.EPS of its computed diameter, and each refnet its computed model. Each elbow
        /// gets a radius of half the diameter of the pipe before it. Result entries are looked up
        /// under structure by element id as a string. prePipeDiam carries the last pipe diameter
        /// down through chains of fittings.
        /// </summary>
        protected void TraverseNode_WriteData(TreeNode node, int previousElementID, double prePipeDiam, bool inverse, dynamic calculationResult, bool isFirstRefnetFound)
        {
            int elementId = node.Id.IntegerValue;
            Element element = RevitDocument.GetElement(node.Id);
            var elem = new CloudElement(element);

            string elementClassName = element.GetType().Name;
            int catId = element.Category == null ? -1 : element.Category.Id.IntegerValue;

            if (elementClassName == "Pipe")
            {
                // The progress bar advances once for each pipe visited on both walks.
                ProgressBar.Instance.PerformStep();

                if (!inverse)
                {
                    // Pipes before the first refnet on this path take the diameter computed for
                    // the first refnet; later pipes use the entry of the element they were mapped
                    // to in _PipeChild.
                    if (!isFirstRefnetFound)
                    {
                        // Result diameters are in meters and are converted to internal units
                        // before comparison with segment sizes.
                        double resPipeDiam = ScalarValueUtils.ConvertToInternalUnits((double)calculationResult.structure[_FirstFreonRefnetId.ToString()]["pipe-diam"].liquid_pipe.diameter, UnitTypeId.Meters);
                        if (element.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM) != null)
                        {
                            // With no pipe segment there is no size list; the error gives the
                            // first connector's diameter in millimetres so that size can be added
                            // to the routing settings.
                            if ((elem.Element as Pipe).PipeSegment == null)
                            {
                                double connectorDiam = 0;
                                foreach (Connector pipeConnector in (elem.Element as Pipe).ConnectorManager.Connectors)
                                {
                                    connectorDiam = UnitUtils.ConvertFromInternalUnits(pipeConnector.Radius * 2, UnitTypeId.Millimeters);
                                    break;
                                }
                                throw new KnownErrorException("Не удалось определить сегмент трубы",
                                    string.Format("ID трубы = {0}.\nНе удалось определить сегмент трубы. Необходимо добавить размер трубы '{1}' мм. в настройки трассировки.",
                                                  node.Id.IntegerValue, connectorDiam.ToString(CultureInfo.InvariantCulture)));
                            }

                            var pipeSegmentId = (element as Pipe).PipeSegment.Id.IntegerValue;
                            var segmentSizes = (RevitDocument.GetElement(new ElementId(pipeSegmentId)) as PipeSegment).GetSizes();

                            bool isSizeExist = false;
                            // The first size within tolerance is applied; if none matches, the
                            // pipe keeps its size and a warning gives the diameter in millimetres.
                            foreach (MEPSize size in segmentSizes)
                            {
                                if (Math.Abs(resPipeDiam - size.NominalDiameter) <= Constants.EPS)
                                {
                                    ParameterUtils.SetParameterValue(element, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, size.NominalDiameter);
                                    isSizeExist = true;
                                    break;
                                }
                            }

                            if (!isSizeExist)
                            {
                                _Warnings.Add(string.Format(Resources.Warnings.CannotSetPipeType, resPipeDiam.ConvertFromInternalUnits(UnitTypeId.Millimeters, false), element.Id));
                            }
                        }
                    }
                    else
                    {
                        // The indexer throws for a pipe that the gathering pass did not map.
                        int parentId = _PipeChild[element.Id.IntegerValue];

                        double resPipeDiam = ScalarValueUtils.ConvertToInternalUnits((double)calculationResult.structure[parentId.ToString()]["pipe-diam"].liquid_pipe.diameter, UnitTypeId.Meters);
                        if (element.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM) != null)
                        {
                            var pipeSegmentId = (element as Pipe).PipeSegment.Id.IntegerValue;
                            var segmentSizes = (RevitDocument.GetElement(new ElementId(pipeSegmentId)) as PipeSegment).GetSizes();

                            bool isSizeExist = false;
                            foreach (MEPSize size in segmentSizes)
                            {
                                if (Math.Abs(resPipeDiam - size.NominalDiameter) <= Constants.EPS)
                                {
                                    ParameterUtils.SetParameterValue(element, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, size.NominalDiameter);
                                    isSizeExist = true;
                                    break;
                                }
                            }

                            if (!isSizeExist)
                            {
                                _Warnings.Add(string.Format(Resources.Warnings.CannotSetPipeType, resPipeDiam.ConvertFromInternalUnits(UnitTypeId.Millimeters, false), element.Id));
                            }
                        }
                    }
                }
                else
                {
                    // Return pipes use the gas diameter with the same lookup as the supply side.
                    if (!isFirstRefnetFound)
                    {
                        double resPipeDiam = ScalarValueUtils.ConvertToInternalUnits((double)calculationResult.structure[_FirstFreonRefnetId.ToString()]["pipe-diam"].gas_pipe.diameter, UnitTypeId.Meters);
                        if (element.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM) != null)
                        {
                            var pipeSegmentId = (element as Pipe).PipeSegment.Id.IntegerValue;
                            var segmentSizes = (RevitDocument.GetElement(new ElementId(pipeSegmentId)) as PipeSegment).GetSizes();

                            bool isSizeExist = false;
                            foreach (MEPSize size in segmentSizes)
                            {
                                if (Math.Abs(resPipeDiam - size.NominalDiameter) <= Constants.EPS)
                                {
                                    ParameterUtils.SetParameterValue(element, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, size.NominalDiameter);
                                    isSizeExist = true;
                                    break;
                                }
                            }

                            if (!isSizeExist)
                            {
                                _Warnings.Add(string.Format(Resources.Warnings.CannotSetPipeType, resPipeDiam.ConvertFromInternalUnits(UnitTypeId.Millimeters, false), element.Id));
                            }
                        }
                    }
                    else
                    {
                        // For gas pipes above a refnet, _PipeChild holds the paired supply refnet
                        // id, so the gas diameter comes from the liquid refnet's entry.
                        int parentId = _PipeChild[element.Id.IntegerValue];

                        double resPipeDiam = ScalarValueUtils.ConvertToInternalUnits((double)calculationResult.structure[parentId.ToString()]["pipe-diam"].gas_pipe.diameter, UnitTypeId.Meters);
                        if (element.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM) != null)
                        {
                            var pipeSegmentId = (element as Pipe).PipeSegment.Id.IntegerValue;
                            var segmentSizes = (RevitDocument.GetElement(new ElementId(pipeSegmentId)) as PipeSegment).GetSizes();

                            bool isSizeExist = false;
                            foreach (MEPSize size in segmentSizes)
                            {
                                if (Math.Abs(resPipeDiam - size.NominalDiameter) <= Constants.EPS)
                                {
                                    ParameterUtils.SetParameterValue(element, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, size.NominalDiameter);
                                    isSizeExist = true;
                                    break;
                                }
                            }

                            if (!isSizeExist)
                            {
                                _Warnings.Add(string.Format(Resources.Warnings.CannotSetPipeType, resPipeDiam.ConvertFromInternalUnits(UnitTypeId.Millimeters, false), element.Id));
                            }
                        }
                    }
                }
            }
            else if (elementClassName == "FamilyInstance" && elem.Is(EquipmentTypes.ET_VRF_REFNET))
            {
                // Once a refnet is met, the flag carries into its subtree only.
                if (!isFirstRefnetFound)
                {
                    isFirstRefnetFound = true;
                }

                _ParentId = elementId;

                if (!inverse)
                {
                    // Supply refnets take the model stored under their own id; a failed type
                    // change becomes a warning, not an error.
                    if (!FamilyUtils.ChangeFamilyType(RevitDocument, element, Convert.ToString(calculationResult.structure[element.Id.ToString()]["result-data"].model), false))
                    {
                        _Warnings.Add(string.Format(Resources.Warnings.CannotSetRefnetType, calculationResult.structure[element.Id.ToString()]["result-data"].model, element.Id));
                    }
                }
                else
                {
                    // Each return refnet gets the model computed for the liquid refnet it was
                    // matched with on the gathering pass.
                    int refnetId = _ReturnRefnets[elementId];

                    if (!FamilyUtils.ChangeFamilyType(RevitDocument, element, Convert.ToString(calculationResult.structure[refnetId.ToString()]["result-data"].model), false))
                    {
                        _Warnings.Add(string.Format(Resources.Warnings.CannotSetRefnetType, calculationResult.structure[refnetId.ToString()]["result-data"].model, element.Id));
                    }
                }
            }
            //Пишем радиусы отводов
            else if (elementClassName == "FamilyInstance" && catId == (int)BuiltInCategory.OST_PipeFitting)
            {
                // Fittings with no part type are passed over here, while the gathering passes
                // reject them.
                Parameter p = (element as FamilyInstance).Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE);

                if (p != null)
                {
                    int fittingType = p.AsInteger();

                    ElementId thisPrevElem = new ElementId(previousElementID);
                    Element preElem = RevitDocument.GetElement(thisPrevElem);

                    // When the fitting follows a pipe, that pipe's diameter (internal units)
                    // replaces the carried value; after another fitting, the value from the last
                    // pipe is kept.
                    if (preElem.GetType().Name == "Pipe")
                    {
                        prePipeDiam = preElem.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                    }

                    // A carried diameter of zero, as at the start of a walk, leaves the elbow
                    // untouched; after a 22 mm pipe the radius is set to 11 mm.
                    if (fittingType == (int)PartType.Elbow && prePipeDiam != 0)
                    {
                        // The radius parameter is looked up under four names in turn; if none
                        // exists or Set fails, the walk stops with an error.
                        Parameter arcRadius = element.LookupParameter("Номинальный радиус") ??
                                              element.LookupParameter("Nominal radius") ??
                                              element.LookupParameter("Радиус") ?? 
                                              element.LookupParameter("Radius");

                        if (arcRadius == null || !arcRadius.Set(prePipeDiam / 2))
                        {
                            throw new KnownErrorException(string.Format(KnownErrors.ElementDoesNotContainParameter, element.Id.IntegerValue, "Номинальный радиус"));
                        }
                    }
                }                
            }

            if (!inverse)
            {
                // Links are sent in the same directions as in the gathering walk.
                Calculator.ConnectWithOutputElement(previousElementID, elementId);
            }
            else
            {
                Calculator.ConnectWithOutputElement(elementId, previousElementID);
            }

            foreach (TreeNode nd in node.ChildNodes)
            {
                TraverseNode_WriteData(nd, elementId, prePipeDiam, inverse, calculationResult, isFirstRefnetFound);
            }
        }





        /// <summary>
        /// Returns true when the connector belongs to a system, is connected, and one of its end,
        /// curve or logical partner connectors is owned by the given element. Returns false
        /// otherwise, including for connectors with no system.
        /// </summary>
        public bool IsConnectedToFirstElement(Connector connector, ElementId firstNodeId)
        {
            MEPSystem mepSystem = connector.MEPSystem;
            if (mepSystem != null && connector.IsConnected == true)
            {
                ConnectorSetIterator iterator = connector.AllRefs.ForwardIterator();
                while (iterator.MoveNext())
                {
                    {
                        Connector conn = iterator.Current as Connector;
                        if (conn != null)
                        {
                            if (conn.ConnectorType == ConnectorType.End || conn.ConnectorType == ConnectorType.Curve || conn.ConnectorType == ConnectorType.Logical)
                            {
                                if (conn.Owner.Id == firstNodeId)
                                { return true; }
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
