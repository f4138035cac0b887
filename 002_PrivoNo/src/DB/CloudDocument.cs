/*
 * Wraps an open Revit document and its loaded links so callers can search, phase-filter and locate
 * elements across all of them as one model, and rebuilds duct fittings in the host document. The
 * constructor walks the link instances once. It records each loaded link document with a running
 * index, its link instance and its project base point, all keyed by title, then appends the host
 * last and gathers phases from every document. Query methods go through that document list in
 * order, apply a primary-design-option filter and a phase test, and wrap each hit in a
 * CloudElement, usually with the link's total transform. The recreate methods resolve the duct
 * connectors facing a fitting, delete the old fitting and any intermediates, and have Revit create
 * or resize a fitting. They delete and create elements in the host but start no transaction of
 * their own, so they must run inside one.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoNo.DB.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;
using PrivoNo.Utils;

namespace PrivoNo.DB
{
    /// <summary>
    /// Documents holds each loaded link once, in link-instance order, followed by the host, and
    /// _IdByDocument gives each document the same position, so the host's id equals the number of
    /// distinct loaded links.
    /// </summary>
    public class CloudDocument
    {
        private Document _RevitDocument;
        private List<Document> _Documents;
        private Dictionary<Document, int> _IdByDocument;

        public Document RevitDocument => _RevitDocument;
        public List<Document> Documents => _Documents;

        /// <summary>
        /// Holds every link instance in the host, including ones whose link is unloaded; only
        /// loaded ones reach Links and Documents.
        /// </summary>
        public List<Element> _LinkedInstances = new List<Element>();
        /// <summary>
        /// Keyed by document title, so when a link file is placed twice only the first instance is
        /// kept, and GetDocumentTransform then uses that instance's placement for every element of
        /// that document.
        /// </summary>
        public Dictionary<string, RevitLinkInstance> Links = new Dictionary<string, RevitLinkInstance>();
        /// <summary>
        /// Keyed by UniqueId across all documents; a phase whose UniqueId was already seen is
        /// stored only once.
        /// </summary>
        public readonly Dictionary<string, Element> Phases = new Dictionary<string, Element>();
        /// <summary>
        /// For a link the value holds only the Z of its non-shared project base point, with X and Y
        /// zero, while the host's entry keeps the full position.
        /// </summary>
        public Dictionary<string, XYZ> BasePoints = new Dictionary<string, XYZ>();

        public CloudDocument(Autodesk.Revit.DB.Document document)
        {
            _RevitDocument = document;

            List<ExternalFileReference> references = new List<ExternalFileReference>();
            // Only instances are collected, not link types; the type of each instance is looked up
            // separately below.
            _LinkedInstances = new FilteredElementCollector(_RevitDocument).OfClass(typeof(RevitLinkInstance)).WhereElementIsNotElementType().ToList();

            _Documents = new List<Document>();
            _IdByDocument = new Dictionary<Document, int>();
            int RunnedLinksCount = 0;
            // Loaded links get consecutive ids in collector order; e.g. with two distinct loaded
            // links they get 0 and 1, and the host later gets 2.
            foreach (Element linkedInstance in _LinkedInstances.ToArray())
            {
                Document linkDoc = (linkedInstance as RevitLinkInstance).GetLinkDocument();
                // An unloaded link has no document, so it is skipped and takes no id.
                if (linkDoc == null)
                {
                    continue;
                }

                RevitLinkType linkType = document.GetElement(linkedInstance.GetTypeId()) as RevitLinkType;
                references.Add(linkType.GetExternalFileReference());

                // A second instance of a title already recorded adds nothing, so each link
                // document appears in Documents once.
                if (linkDoc != null && !Links.ContainsKey(linkDoc.Title))
                {
                    _IdByDocument.Add(linkDoc, RunnedLinksCount);
                    _Documents.Add(linkDoc);
                    RunnedLinksCount++;

                    Links.Add(linkDoc.Title, linkedInstance as RevitLinkInstance);

                    // Only the first non-shared base point per document is taken; the break also
                    // keeps BasePoints.Add from throwing on a repeated key.
                    foreach (BasePoint bp in new FilteredElementCollector(linkDoc).OfCategory(BuiltInCategory.OST_ProjectBasePoint).WhereElementIsNotElementType().Cast<BasePoint>().ToList())
                    {
                        if (bp.IsShared == false) // Объект базовой точки.
                        {
                            var zCoordBasePoint = new XYZ(0, 0, bp.Position.Z); // Высота относительно ИП.
                            BasePoints.Add(linkDoc.Title, zCoordBasePoint);
                            break;
                        }
                    }
                }
            }

            // The host is added after the loop so its id is the count of distinct loaded links.
            _IdByDocument.Add(_RevitDocument, RunnedLinksCount);
            // !!! Last doc is current.
            _Documents.Add(_RevitDocument);

            foreach (BasePoint bp in new FilteredElementCollector(_RevitDocument).OfCategory(BuiltInCategory.OST_ProjectBasePoint).WhereElementIsNotElementType().Cast<BasePoint>().ToList())
            {
                if (bp.IsShared == false) // Объект базовой точки.
                {
                    BasePoints.Add(_RevitDocument.Title, bp.Position);
                    break;
                }
            }

            // Documents already includes both the links and the host, so phases from all of them
            // are gathered here.
            foreach (var doc in Documents)
            {
                foreach (var phase in new FilteredElementCollector(doc).OfClass(typeof(Phase)).ToList())
                {
                    if (!Phases.ContainsKey(phase.UniqueId))
                    {
                        Phases.Add(phase.UniqueId, phase);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an underscore plus the document's index, e.g. "_2" for the host when two links
        /// were loaded; a document the constructor never saw makes the dictionary lookup throw
        /// KeyNotFoundException.
        /// </summary>
        public string GetDocId(Document document)
        {
            return "_" + _IdByDocument[document];
        }

        /// <summary>
        /// Sets WALL_KEY_REF_PARAM to 1 on each loaded link's type where it reads 0, all in one
        /// transaction on the host; any exception rolls back every change made so far.
        /// </summary>
        private void EnableLinksRoomBoundingParameter()
        {
            using (Transaction t = new Transaction(RevitDocument))
            {
                try
                {
                    t.Start("Enabling room bounding revit link parameter.");
                    // Only documents with an entry in Links are touched, so the host is skipped
                    // unless a link shares its title.
                    foreach (var doc in _Documents)
                    {
                        if (Links.ContainsKey(doc.Title))
                        {
                            RevitLinkType linkType = RevitDocument.GetElement(Links[doc.Title].GetTypeId()) as RevitLinkType;

                            if (linkType != null)
                            {
                                Parameter Param = linkType.get_Parameter(BuiltInParameter.WALL_KEY_REF_PARAM);//WALL_KEY_REF_PARAM

                                if (Param != null && Param.AsInteger() == 0)
                                {
                                    // Parameter.Set() requires an integer, not a boolean,
                                    // so we set it to false/true as 0/1:
                                    Param.Set(1);
                                }
                            }
                        }
                    }
                    t.Commit();
                }
                catch
                {
                    t.RollBack();
                }
            }
        }

        // Что бы наверняка найти мы ищем эл-ты и в Нашем проекте и во всех его связях
        public CloudElement GetElement(string uniqueId)
        {
            // Links are searched before the host because of list order, and the first document
            // that resolves the UniqueId wins; the element is wrapped with no transform, unlike
            // the integer overload.
            foreach (Document document in Documents)
            {
                if (document.GetElement(uniqueId) == null)
                {
                    continue;
                }
                else
                {
                    return new CloudElement(document.GetElement(uniqueId), null);
                }
            }
            return null;
        }

        /// <summary>
        /// The integer id is tried in each document in list order and the first document where it
        /// resolves wins, so a link is checked before the host; the match carries that document's
        /// placement transform.
        /// </summary>
        public CloudElement GetElement(int elementId)
        {
            foreach (Document document in Documents)
            {
                if (document.GetElement(new ElementId(elementId)) == null)
                {
                    continue;
                }
                else
                {
                    return new CloudElement(document.GetElement(new ElementId(elementId)), GetDocumentTransform(document));
                }
            }
            return null;
        }

        /// <summary>
        /// Looks only in the given document and passes no transform; if the id resolves to nothing,
        /// CloudElement receives null as its element.
        /// </summary>
        public CloudElement GetElement(int elementId, Document elementDocument)
        {
            if (elementDocument == null)
                throw new Exception("Element document is null.");
            return new CloudElement(elementDocument.GetElement(new ElementId(elementId)), null);
        }

        /// <summary>
        /// Gathers instances of the given class from every document, limited to main-model and
        /// primary-option elements; there is no phase test and no link transform.
        /// </summary>
        public List<CloudElement> GetElements(Type type)
        {
            List<CloudElement> cloudElements = new List<CloudElement>();
            foreach (Document document in Documents)
            {
                foreach (var element in new FilteredElementCollector(document).OfClass(type).WhereElementIsNotElementType().WherePasses(GetDesignOptionFilter(document)).ToList())
                {
                    cloudElements.Add(new CloudElement(element, null));
                }
            }
            return cloudElements;
        }

        /// <summary>
        /// When elementsInCurrentDocument is true only the host is searched; otherwise links come
        /// first and the host last. Each kept element carries its document's transform, which is
        /// the identity for the host.
        /// </summary>
        public List<CloudElement> GetElements(BuiltInCategory builtInCategory, string selectedPhase, bool dontGetOtherPhasesElements, bool elementsInCurrentDocument = false)
        {
            List<CloudElement> cloudElements = new List<CloudElement>();

            List<Document> documents;
            if (elementsInCurrentDocument == false)
                documents = Documents;
            else
                documents = new List<Document>() { RevitDocument };

            foreach (Document document in documents)
            {
                // Используется FilteredElementCollector, т.к. GetElementsOfType() не полностью работает в Ревит 2021.
                List<Element> elements = new FilteredElementCollector(document)
                    .WherePasses(new ElementCategoryFilter(builtInCategory))
                    .WhereElementIsNotElementType()
                    .WherePasses(GetDesignOptionFilter(document)).ToList();
                // Computed once per document, since every element in it shares the same link
                // placement.
                Transform doctransform = GetDocumentTransform(document);

                foreach (Element element in elements)
                {
                    // A false result from NotInPhase means the element is kept.
                    if (NotInPhase(element, selectedPhase, dontGetOtherPhasesElements) == false)
                    {
                        cloudElements.Add(new CloudElement(element, doctransform));
                    }
                }
            }

            return cloudElements;
        }

        /// <summary>
        /// Works like the category overload but also requires the given class, and always searches
        /// all documents.
        /// </summary>
        public List<CloudElement> GetElements(BuiltInCategory builtInCategory, Type type, string selectedPhase, bool dontGetOtherPhasesElements)
        {
            List<CloudElement> cloudElements = new List<CloudElement>();
            foreach (Document document in Documents)
            {
                List<Element> typeElements = new FilteredElementCollector(document)
                    .WherePasses(new ElementCategoryFilter(builtInCategory))
                    .OfClass(type).WhereElementIsNotElementType().WherePasses(GetDesignOptionFilter(document))
                    .ToList();
                Transform doctransform = GetDocumentTransform(document);

                foreach (Element element in typeElements)
                {
                    if (NotInPhase(element, selectedPhase, dontGetOtherPhasesElements) == false)
                    {
                        cloudElements.Add(new CloudElement(element, doctransform));
                    }
                }
            }

            return cloudElements;
        }

        /// <summary>
        /// Returns true when the element should be dropped for selectedPhase, and an empty phase
        /// name keeps everything. Rooms use ROOM_PHASE and spaces their created phase, and are
        /// dropped only when that phase has another name. Other phased elements created in the
        /// selected phase are kept. Otherwise one demolished in the selected phase is dropped, and
        /// the rest are dropped only when dontGetOtherPhasesElements is set.
        /// </summary>
        private bool NotInPhase(Element element, string selectedPhase, bool dontGetOtherPhasesElements)
        {
            if (selectedPhase == "") return false;

            if (element is SpatialElement)
            {
                // Spatial elements other than rooms and spaces, such as areas, are always kept.
                if (element is Room == false && element is Space == false)
                    return false;

                ElementId phaseId;
                if (element is Room)
                    phaseId = element.get_Parameter(BuiltInParameter.ROOM_PHASE).AsElementId();
                else
                    phaseId = element.CreatedPhaseId;

                // A room or space with no phase id is kept; e.g. a room in phase "Existing" is
                // dropped when "New" is selected.
                return phaseId != ElementId.InvalidElementId && element.Document.GetElement(phaseId).Name != selectedPhase ? true : false;
            }

            // Elements that cannot carry phases pass through unfiltered.
            if (element.HasPhases() == false) return false;

            Phase phaseCreated = element.Document.GetElement(element.CreatedPhaseId) as Phase;
            if (phaseCreated.Name == selectedPhase) return false;

            ElementId phaseDemolishedId = element.DemolishedPhaseId;
            if (phaseDemolishedId != ElementId.InvalidElementId)
            {
                Phase phaseDemolished = element.Document.GetElement(phaseDemolishedId) as Phase;

                // E.g. created in "Existing" and demolished in "New": with "New" selected it is
                // dropped whatever the flag; with "Existing" selected it was already kept at the
                // created-phase check.
                if (phaseDemolished.Name != selectedPhase && dontGetOtherPhasesElements)
                    return true;
                if (phaseDemolished.Name == selectedPhase)
                    return true;
                return false;
            }

            if (dontGetOtherPhasesElements)
                return true;

            return false;
        }

        /// <summary>
        /// ORs one design-option filter per primary option with one for InvalidElementId, so
        /// elements in the main model or in any primary option pass and elements of secondary
        /// options are excluded.
        /// </summary>
        private LogicalOrFilter GetDesignOptionFilter(Document document)
        {
            ElementDesignOptionFilter elementDesignOptionFilterInvalid = new ElementDesignOptionFilter(ElementId.InvalidElementId);
            List<ElementId> ids = GetDesignOptionsIds(document);
            List<ElementFilter> filters = new List<ElementFilter>();

            foreach (ElementId id in ids)
            {
                filters.Add(new ElementDesignOptionFilter(id));
            }
            filters.Add(elementDesignOptionFilterInvalid);
            return new LogicalOrFilter(filters);
        }

        /// <summary>
        /// Collects the elements of the design option category and keeps only the ids whose
        /// DesignOption is flagged IsPrimary.
        /// </summary>
        private List<ElementId> GetDesignOptionsIds(Document document)
        {
            return new FilteredElementCollector(document)
                .WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_DesignOptions))
                .WhereElementIsNotElementType()
                .ToElementIds().Where(x => (document.GetElement(x) as DesignOption).IsPrimary == true).ToList();
        }

        /// <summary>
        /// Probes the point's X and Y at each listed floor height inside the closed range from
        /// bottomHeight to topHeight, in list order, and returns the first room found. E.g. floors
        /// 0, 3.5 and 7 with a range of 3 to 8 try 3.5, then 7. Heights outside the range are
        /// ignored, and null comes back if no probe hits a room.
        /// </summary>
        public Room GetRoomInElevationRange(XYZ point, double bottomHeight, double topHeight, List<double> _FloorsByHeight)
        {
            Room room = null;
            foreach (double floorHeight in _FloorsByHeight)
            {
                if (floorHeight >= bottomHeight && floorHeight <= topHeight)
                {
                    room = GetRoomAtPoint(new XYZ(point.X, point.Y, floorHeight));
                    if (room != null)
                        break;
                }
            }
            return room;
        }

        /// <summary>
        /// The point is in host coordinates. For each document it is mapped into that document's
        /// own coordinates by the inverse link transform before the room query, so a room in a link
        /// is found where the link places it. Documents are tried links first, host last.
        /// </summary>
        public Room GetRoomAtPoint(XYZ point)
        {
            Room room = null;
            foreach (var document in Documents)
            {
                Transform transform = GetDocumentTransform(document).Inverse;
                XYZ localPoint = transform.OfPoint(point);

                room = document.GetRoomAtPoint(localPoint);

                if (room != null)
                {
                    break;
                }
            }
            return room;
        }

        /// <summary>
        /// Looks up the link instance by document title and returns its total transform; the host,
        /// unknown titles and any exception in the lookup all fall back to the identity.
        /// </summary>
        public Transform GetDocumentTransform(Document doc)
        {
            Transform transform = null;

            RevitLinkInstance link = null;
            try
            {
                if (Links.ContainsKey(doc.Title))
                    link = Links[doc.Title];

                if (link != null)
                    transform = link.GetTotalTransform();
            }
            catch { }

            if (transform == null)
            {
                transform = Transform.Identity;
            }

            return transform;
        }

        /// <summary>
        /// Returns the recorded base point, or XYZ.Zero for a title with no entry; for links only
        /// the Z component is non-zero.
        /// </summary>
        public XYZ GetDocumentBasePoint(Document doc)
        {
            XYZ bp = XYZ.Zero;
            if (BasePoints.ContainsKey(doc.Title))
            {
                bp = BasePoints[doc.Title];
            }
            return bp;
        }

        /// <summary>
        /// Ids are resolved in the host only, and elements are deleted one at a time in list order.
        /// </summary>
        public void DeleteElements(List<int> elementsIDs)
        {
            foreach (int id in elementsIDs)
            {
                RevitDocument.Delete(new ElementId(id));
            }
        }

        /// <summary>
        /// Finds the connector on element ID_Duct that faces the fitting. When intermediate
        /// elements sit in between, the last id in ID_Middle is used as the neighbour instead of
        /// the fitting; e.g. duct 10, middles [20, 21] and fitting 30 pass 21 to
        /// GetConnectorToElement. The lookup runs in the host only and throws if the duct id is
        /// missing.
        /// </summary>
        public Connector GetConnectorFromDuctToFitting(int ID_Fitting, int ID_Duct, List<int> ID_Middle)
        {
            Element lineElement = RevitDocument.GetElement(new ElementId(ID_Duct));

            if (lineElement == null)
            {
                throw new Exception(string.Format("Can not find line ID = \"{0}\"", ID_Duct));
            }

            int ID_Second = ID_Fitting;
            if (ID_Middle.Count != 0)
                ID_Second = ID_Middle.Last();

            ConnectorSet connectors = null;
            // Family instances expose connectors through their MEPModel, and a missing model or
            // manager leaves connectors null; any other element is treated as an MEP curve.
            if (lineElement is FamilyInstance)
            {
                MEPModel model = (lineElement as FamilyInstance).MEPModel;
                if (model != null && model.ConnectorManager != null)
                {
                    connectors = model.ConnectorManager.Connectors;
                }
            }
            else
            {
                connectors = (lineElement as MEPCurve).ConnectorManager.Connectors;
            }
            return EngineeringSystemUtils.GetConnectorToElement(connectors, ID_Second);
        }

        /// <summary>
        /// Both connectors are resolved before anything is deleted, so a missing connection throws
        /// KnownErrorException and leaves the model unchanged; after that the intermediates and the
        /// old bend are deleted and Revit builds an elbow between the two connectors.
        /// </summary>
        public Element RecreateCircularBend(int ID_CircularBend, int ID_1_Duct, List<int> ID_1_Middle, int ID_2_Duct, List<int> ID_2_Middle)
        {
            Connector connector_1 = GetConnectorFromDuctToFitting(ID_CircularBend, ID_1_Duct, ID_1_Middle);
            Connector connector_2 = GetConnectorFromDuctToFitting(ID_CircularBend, ID_2_Duct, ID_2_Middle);

            if (connector_1 == null || connector_2 == null)
            {
                // Элемент назначения не имеет соеденения.
                string msg = string.Format(KnownErrors.ResourceManager.GetString("ElbowHasWrongConnections"), ID_CircularBend, ID_1_Duct, ID_2_Duct);
                throw new KnownErrorException(msg, string.Empty);
            }

            // Deletion has to follow the connector lookup, because the lookup relies on the duct
            // still being joined to the last middle element or the bend.
            DeleteElements(ID_1_Middle);
            DeleteElements(ID_2_Middle);
            RevitDocument.Delete(new ElementId(ID_CircularBend));

            return RevitDocument.Create.NewElbowFitting(connector_1, connector_2);
        }

        /// <summary>
        /// Unlike the elbow and cross methods, this keeps the existing tee and resizes it in place.
        /// T_Branch supplies the ids, the middle lists and MainDimensions and SideDimensions. The
        /// run takes the main sizes, and the branch toward ID_T_Duct takes the side sizes.
        /// </summary>
        public Element Recreate_T_Branch(dynamic T_Branch)
        {
            int ID_T_Branch = (int)T_Branch.ID;
            int ID_1_Duct = (int)T_Branch.ID_1_Duct;
            var ID_1_Middle = (List<int>)DynamicTypeUtils.ReadArray(T_Branch.ID_1_Middle);

            int ID_2_Duct = (int)T_Branch.ID_2_Duct;
            var ID_2_Middle = (List<int>)DynamicTypeUtils.ReadArray(T_Branch.ID_2_Middle);
            int ID_T_1_Duct = (int)T_Branch.ID_T_Duct;
            var ID_T_1_Middle = (List<int>)DynamicTypeUtils.ReadArray(T_Branch.ID_T_Middle);

            Connector connector_1 = GetConnectorFromDuctToFitting(ID_T_Branch, ID_1_Duct, ID_1_Middle);
            Connector connector_2 = GetConnectorFromDuctToFitting(ID_T_Branch, ID_2_Duct, ID_2_Middle);
            Connector connector_3 = GetConnectorFromDuctToFitting(ID_T_Branch, ID_T_1_Duct, ID_T_1_Middle);

            if (connector_1 == null || connector_2 == null || connector_3 == null)
            {
                throw new KnownErrorException(string.Format(KnownErrors.TBranchHasWrongConnections, ID_T_Branch, ID_1_Duct, ID_2_Duct, ID_T_1_Duct), string.Empty);
            }

            FamilyInstance fitting = RevitDocument.GetElement(new ElementId(ID_T_Branch)) as FamilyInstance;

            FamilySymbol family = fitting.Symbol;
            if (!family.IsActive)
            {
                family.Activate();
            }

            // Gathers, from each branch's middle elements, the connectors they were joined to
            // other than the tee's, and the HashSet drops repeats; GetMiddleElements may delete
            // one middle element and shorten its list through ref.
            HashSet<Connector> originConnectors = new HashSet<Connector>();
            originConnectors.UnionWith(GetMiddleElements(ref ID_1_Middle, ID_T_Branch));
            originConnectors.UnionWith(GetMiddleElements(ref ID_2_Middle, ID_T_Branch));
            originConnectors.UnionWith(GetMiddleElements(ref ID_T_1_Middle, ID_T_Branch));

            MEPModel model = fitting.MEPModel;
            if (model != null && model.ConnectorManager != null)
            {
                foreach (Connector connector in model.ConnectorManager.Connectors)
                {
                    Connector originConnectorToInstanceConnector = null;
                    // A connected tee connector is disconnected, resized and reconnected to the
                    // same partner inside its own subtransaction, and the partner's owner decides
                    // whether main or side sizes apply.
                    if (connector.IsConnected == true)
                    {
                        originConnectorToInstanceConnector = EngineeringSystemUtils.GetConnectedConnector(connector);
                        using (SubTransaction subTransaction = new SubTransaction(RevitDocument))
                        {
                            subTransaction.Start();
                            connector.DisconnectFrom(originConnectorToInstanceConnector);

                            CloudConnector cloudConnector = new CloudConnector(connector);

                            // Only the side duct itself counts as side here; a partner on any
                            // other element, including a middle element, gets the main sizes.
                            if (originConnectorToInstanceConnector.Owner.Id == connector_3.Owner.Id)
                            {
                                cloudConnector.SetDimensions(T_Branch.SideDimensions);
                            }
                            else
                            {
                                cloudConnector.SetDimensions(T_Branch.MainDimensions);
                            }

                            connector.ConnectTo(originConnectorToInstanceConnector);
                            family.Activate();
                            subTransaction.Commit();
                        }
                        continue;
                    }
                    else
                    {
                        // A free connector is joined to the nearest collected connector; the
                        // first one seen sets the distance to beat, so one at the same point wins.
                        double minDistance = 0;
                        // With nothing collected, a free connector stays free and keeps its size.
                        if (originConnectors.Count != 0)
                        {
                            using (SubTransaction subTransaction = new SubTransaction(RevitDocument))
                            {
                                subTransaction.Start();
                                foreach (Connector originConnector in originConnectors)
                                {
                                    if (originConnectorToInstanceConnector == null)
                                    {
                                        // Ties keep the earlier candidate; e.g. distances 0.4, 0.1
                                        // and 0.1 pick the second, because the first sets 0.4, the
                                        // second beats it, and the third only ties.
                                        minDistance = originConnector.Origin.DistanceTo(connector.Origin);
                                        originConnectorToInstanceConnector = originConnector;
                                    }
                                    if (minDistance > originConnector.Origin.DistanceTo(connector.Origin))
                                    {
                                        minDistance = originConnector.Origin.DistanceTo(connector.Origin);
                                        originConnectorToInstanceConnector = originConnector;
                                    }
                                }
                                CloudConnector cloudConnector = new CloudConnector(connector);

                                // A partner owned by neither run duct nor the side duct leaves the
                                // connector at its current size, though it is still joined.
                                if (originConnectorToInstanceConnector.Owner.Id == connector_1.Owner.Id || originConnectorToInstanceConnector.Owner.Id == connector_2.Owner.Id)
                                {
                                    cloudConnector.SetDimensions(T_Branch.MainDimensions);
                                }
                                else if (originConnectorToInstanceConnector.Owner.Id == connector_3.Owner.Id)
                                {
                                    cloudConnector.SetDimensions(T_Branch.SideDimensions);
                                }

                                connector.ConnectTo(originConnectorToInstanceConnector);
                                family.Activate();
                                subTransaction.Commit();
                            }
                        }
                        continue;
                    }
                }
            }

            // Regenerates so that the new sizes and connections are reflected in the model before
            // the fitting is returned.
            RevitDocument.Regenerate();
            return fitting;
        }

        /// <summary>
        /// Walks one branch's middle elements. The very first connector read sets the reference
        /// size, and every connector read adds its non-tee partner to the result. A later connector
        /// of equal size makes its element be deleted, removed from ID_Middle and the partners so
        /// far returned. A different size skips the rest of that element's connectors. If no match
        /// turns up the list is cleared, so the result is empty, as it is for an empty ID_Middle.
        /// </summary>
        List<Connector> GetMiddleElements(ref List<int> ID_Middle, int ID_T_Branch)
        {
            List<Connector> resultConnectors = new List<Connector>();
            if (ID_Middle.Count != 0)
            {
                DimensionsStructure dimensions;
                DimensionsStructure latestDimension = null;
                DimensionsComparer dimensionComparer = new DimensionsComparer();
                // Iterating a snapshot keeps the Remove below from changing the collection being
                // enumerated.
                foreach (int ID in ID_Middle.ToArray())
                {
                    Element element = RevitDocument.GetElement(new ElementId(ID));
                    if (element is FamilyInstance)
                    {
                        MEPModel model = (element as FamilyInstance).MEPModel;
                        if (model != null && model.ConnectorManager != null)
                        {
                            foreach (Connector connector in model.ConnectorManager.Connectors)
                            {
                                var originConnector = EngineeringSystemUtils.GetConnectedConnector(connector);
                                if (originConnector != null && originConnector.Owner.Id.IntegerValue != ID_T_Branch)
                                {
                                    resultConnectors.Add(originConnector);
                                }

                                if (connector.Shape == ConnectorProfileType.Rectangular)
                                {
                                    dimensions = new RectangularDimensionsStructure(connector.Width, connector.Width, connector.Height, connector.Height);
                                }
                                else
                                {
                                    dimensions = new RoundDimensionsStructure(connector.Radius, connector.Radius, 0);
                                }

                                if (latestDimension == null)
                                {
                                    latestDimension = dimensions;
                                }
                                else if (dimensionComparer.Compare(latestDimension, dimensions) == 0)
                                {
                                    // Removal is visible to the caller through ref, and the
                                    // element is deleted from the host right after.
                                    ID_Middle.Remove(ID);
                                    RevitDocument.Delete(new ElementId(ID));
                                    return resultConnectors;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                resultConnectors.Clear();
            }
            return resultConnectors;
        }

        /// <summary>
        /// Follows the family connector's association from the given built-in connector parameter
        /// to a family parameter, and returns that parameter on the connector's owner; it returns
        /// null when no association exists or the id is not a ParameterElement.
        /// </summary>
        Parameter GetAssociatedParameter(BuiltInParameter connectorParameter, Connector connector)
        {
            ElementId associateID = (connector.GetMEPConnectorInfo() as MEPFamilyConnectorInfo).GetAssociateFamilyParameterId(new ElementId(connectorParameter));
            if (associateID == ElementId.InvalidElementId) return null; // Связь не найдена
            ParameterElement parameterElement = RevitDocument.GetElement(associateID) as ParameterElement;
            if (parameterElement == null) return null;
            InternalDefinition internalDefinition = parameterElement.GetDefinition();

            return connector.Owner.get_Parameter(internalDefinition);
        }

        /// <summary>
        /// Follows the elbow pattern with four connectors, two on the run and two on the sides, all
        /// resolved before any deletion. Then all four middle lists and the old cross are deleted,
        /// and Revit creates a cross fitting from the four connectors.
        /// </summary>
        public Element Recreate_X_Branch(int ID_X_Branch, int ID_1_Duct, List<int> ID_1_Middle, int ID_2_Duct, List<int> ID_2_Middle, int ID_T_1_Duct, List<int> ID_T_1_Middle, int ID_T_2_Duct, List<int> ID_T_2_Middle)
        {
            Connector connector_1 = GetConnectorFromDuctToFitting(ID_X_Branch, ID_1_Duct, ID_1_Middle);
            Connector connector_2 = GetConnectorFromDuctToFitting(ID_X_Branch, ID_2_Duct, ID_2_Middle);
            Connector connector_3 = GetConnectorFromDuctToFitting(ID_X_Branch, ID_T_1_Duct, ID_T_1_Middle);
            Connector connector_4 = GetConnectorFromDuctToFitting(ID_X_Branch, ID_T_2_Duct, ID_T_2_Middle);

            if (connector_1 == null || connector_2 == null || connector_3 == null || connector_4 == null)
            {
                // Элемент назначения не имеет соеденения.
                string msg = string.Format(KnownErrors.ResourceManager.GetString("XBranchHasWrongConnections"), ID_X_Branch, ID_1_Duct, ID_2_Duct, ID_T_1_Duct, ID_T_2_Duct);
                throw new KnownErrorException(msg, string.Empty);
            }

            DeleteElements(ID_1_Middle);
            DeleteElements(ID_2_Middle);
            DeleteElements(ID_T_1_Middle);
            DeleteElements(ID_T_2_Middle);
            RevitDocument.Delete(new ElementId(ID_X_Branch));

            return RevitDocument.Create.NewCrossFitting(connector_1, connector_2, connector_3, connector_4);
        }

        /// <summary>
        /// A tap has no middle elements, so the tapped duct's connector is looked up against the
        /// tap directly. Both it and the owner duct are checked before the tap is deleted, and a
        /// takeoff is then created from that connector onto the owner duct.
        /// </summary>
        public Element RecreateTap(int TapID, int TappedDuctID, int TapOwnerDuctID)
        {
            Connector connector = GetConnectorFromDuctToFitting(TapID, TappedDuctID, new List<int>());
            MEPCurve tapOwnerDuct = (RevitDocument.GetElement(new ElementId(TapOwnerDuctID)) as MEPCurve);

            if (connector == null || tapOwnerDuct == null)
            {
                // Элемент назначения не имеет соеденения.
                string msg = string.Format(KnownErrors.ResourceManager.GetString("TapHasWrongConnections"), TapID, TappedDuctID, TapOwnerDuctID);
                throw new KnownErrorException(msg, string.Empty);
            }

            RevitDocument.Delete(new ElementId(TapID));

            return RevitDocument.Create.NewTakeoffFitting(connector, tapOwnerDuct);
        }

        /// <summary>
        /// Adds insulation and lining to the host element only where the given record has one and
        /// the element currently has none, so a second call adds no extra layer.
        /// </summary>
        public void RecreateInsulation(Insulation insulation, ElementId elementId)
        {
            if (insulation.InsulationId != null && InsulationLiningBase.GetInsulationIds(RevitDocument, elementId).Count == 0)
            {
                DuctInsulation.Create(RevitDocument, elementId, insulation.InsulationTypeId, insulation.InsulationThickness);
            }
            if (insulation.LiningId != null && InsulationLiningBase.GetLiningIds(RevitDocument, elementId).Count == 0)
            {
                DuctLining.Create(RevitDocument, elementId, insulation.LiningTypeId, insulation.LiningThickness);
            }
        }
    }
}
