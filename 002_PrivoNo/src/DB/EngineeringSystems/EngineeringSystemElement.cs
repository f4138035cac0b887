/*
 * Binds a Revit element to its engineering system and reads its connectors once, at construction.
 * It gets them from a family instance's MEP model or from an MEP curve, so other element kinds
 * make the constructor throw. It also carries tap records and reads the duct insulation and lining
 * attached to the element. SetCalculationResult is a virtual hook that returns the element
 * unchanged unless overridden.
 */
using Autodesk.Revit.DB.Mechanical;
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoNo.EngineeringSystems;

using Element = Autodesk.Revit.DB.Element;
using MEPCurve = Autodesk.Revit.DB.MEPCurve;
using XYZ = Autodesk.Revit.DB.XYZ;
using Connector = Autodesk.Revit.DB.Connector;
using ConnectorProfileType = Autodesk.Revit.DB.ConnectorProfileType;
using ConnectorManager = Autodesk.Revit.DB.ConnectorManager;
using InsulationLiningBase = Autodesk.Revit.DB.InsulationLiningBase;

namespace PrivoNo.DB.EngineeringSystems
{
    public class EngineeringSystemElement : CloudElement
    {
        public class TapData
        {
            public Connector TapConnector;
            public XYZ Direction;
            public EngineeringSystemElement Duct;
            /// <summary>
            /// Found again on every read through the shared utility; it is not cached.
            /// </summary>
            public Connector DuctTapConnector { get { return Utils.EngineeringSystemUtils.GetConnectedConnector(TapConnector); } }
            public double EquivalentDiameter
            {
                get
                {
                    double res = 0;
                    ConnectorProfileType shape = TapConnector.Shape;
                    switch (shape)
                    {
                        case ConnectorProfileType.Rectangular:
                            double _a = TapConnector.Width, _b = TapConnector.Height;
                            // Equivalent round diameter of a rectangular duct. For a = b = 1 it
                            // gives 1.3 · 1^0.625 / 2^0.25 ≈ 1.093, in the connector's units.
                            res = 1.3 * (Math.Pow(_a * _b, 0.625) / Math.Pow(_a + _b, 0.25));
                            break;
                        case ConnectorProfileType.Round:
                        // An Invalid shape is sized as round from its radius; any other shape
                        // falls through and yields 0.
                        case ConnectorProfileType.Invalid:
                            res = TapConnector.Radius * 2;
                            break;
                    }
                    return res;
                }
            }
        }
        /// <summary>
        /// Public fields that this class never assigns; they stay null until other code sets them.
        /// </summary>
        public CloudConnector StartConnector;
        public CloudConnector EndConnector;
        protected List<CloudConnector> _Connectors;
        protected EngineeringSystem _EngineeringSystem;
        public List<TapData> Taps = new List<TapData>();
        public EngineeringSystemElement(Element element, EngineeringSystem engineeringSystem) : base(element)
        {
            _EngineeringSystem = engineeringSystem;
            // The list is built once here, so later connector changes on the element are not
            // reflected in _Connectors.
            _Connectors = GetConnectors();
        }
        /// <summary>
        /// Выставляет результат расчета для элемента.
        /// </summary>
        /// <param name="result"> результат расчета</param>
        /// <param name="isFixedSize">Размер зафиксирован</param>
        public virtual CloudElement SetCalculationResult(object result, bool isFixedSize)
        {
            return this;
        }
        /// <summary>
        /// Достает данные об изоляции и футеровке у воздуховода.
        /// </summary>
        public Insulation GetInsulation()
        {
            Insulation insulation = new Insulation();
            // Only the first insulation id is used. The document comes from the engineering
            // system, not from the element.
            insulation.InsulationId = InsulationLiningBase.GetInsulationIds(_EngineeringSystem.RevitDocument, ElementId).Count != 0 ? InsulationLiningBase.GetInsulationIds(_EngineeringSystem.RevitDocument, ElementId).First() : null;
            if (insulation.InsulationId != null)
            {
                // The 'as' cast yields null for insulation that is not duct insulation, so the
                // next line expects duct insulation.
                DuctInsulation ductInsulation = _EngineeringSystem.RevitDocument.GetElement(insulation.InsulationId) as DuctInsulation;
                insulation.InsulationThickness = ductInsulation.Thickness;
                insulation.InsulationTypeId = ductInsulation.GetTypeId();
            }

            // Lining is read the same way as insulation: first id only, and null when the element
            // has no lining.
            insulation.LiningId = InsulationLiningBase.GetLiningIds(_EngineeringSystem.RevitDocument, ElementId).Count != 0 ? InsulationLiningBase.GetLiningIds(_EngineeringSystem.RevitDocument, ElementId).First() : null;
            if (insulation.LiningId != null)
            {
                DuctLining ductLining = _EngineeringSystem.RevitDocument.GetElement(insulation.LiningId) as DuctLining;
                insulation.LiningThickness = ductLining.Thickness;
                insulation.LiningTypeId = ductLining.GetTypeId();
            }
            return insulation;
        }
        /// <summary>
        /// Возвращает менеджер коннектора в зависимости от типа семейства - семейство воздуховода / оборудование с коннекторами.
        /// </summary>
        public ConnectorManager GetConnectorManager()
        {
            // Family instances are checked first. Their MEPModel supplies the connectors, while
            // ducts and pipes expose a manager directly as MEP curves.
            if (IsFamilyInstance)
            {
                return FamilyInstance.MEPModel.ConnectorManager;
            }
            else if (_Element is MEPCurve)
            {
                return (_Element as MEPCurve).ConnectorManager;
            }
            else
            {
                throw new Exception("Элемент не содержит менеджера коннекторов.");
            }
        }
        /// <summary>
        /// Возвращает список коннекторов.
        /// </summary>
        public List<CloudConnector> GetConnectors()
        {
            List<CloudConnector> connectors = new List<CloudConnector>();
            // Each call wraps every connector in a new CloudConnector and returns a new list, in
            // the connector manager's order.
            foreach (Connector connector in GetConnectorManager().Connectors)
            {
                connectors.Add(new CloudConnector(connector));
            }
            return connectors;
        }
    }
}
