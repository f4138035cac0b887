using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using PrivoNo.EngineeringSystems;
using PrivoNo.Equipment;
using PrivoNo.Parameters;
using PrivoNo.Library.Exceptions;

namespace PrivoNo.DB
{
    /// <summary>
    /// Wraps a Revit element and caches the shared parameters connected to it, one entry per
    /// parameter code.
    /// </summary>
    public class CloudElement
    {
        protected Element _Element;
        /// <summary>
        /// Свойство возвращает имя элемента.
        /// </summary>
        public string Name { get { return Element.Name; } }
        /// <summary>
        /// Свойство возвращает элемент.
        /// </summary>
        public Element Element { get { return _Element; } }
        /// <summary>
        /// Свойство возвращает документ, в котором обрабатывается элемент.
        /// </summary>
        public Document Document { get { return _Element.Document; } }
        /// <summary>
        /// Свойство возвращает (если это возможно) трансформацию элемента.
        /// </summary>
        public Transform ElementTransform { get { return _Transform; } }
        /// <summary>
        /// Defaults to identity so callers always get a usable transform when none is passed.
        /// </summary>
        private Transform _Transform = Transform.Identity;
        /// <summary>
        /// Свойство возвращает ElementId элемента.
        /// </summary>
        public ElementId ElementId { get { return _Element.Id; } }
        /// <summary>
        /// Возвращает Id элемента.
        /// </summary>
        public int Id { get { return ElementId.IntegerValue; } }
        /// <summary>
        /// Проверяет, является ли элемент экземпляром семейства.
        /// </summary>
        public bool IsFamilyInstance { get { return _Element is FamilyInstance; } }
        /// <summary>
        /// Возвращает элемент как экземпляр семейства.
        /// </summary>
        public FamilyInstance FamilyInstance
        {
            get
            {
                // Checked first so a non-instance fails with the element id instead of returning
                // null from the cast.
                if (!IsFamilyInstance)
                    throw new Exception($"Element Id = {Id} не является экземпляром семейства.");
                return _Element as FamilyInstance;
            }
        }
        /// <summary>
        /// Возвращает тип элемента.
        /// </summary>
        public string TypeName
        {
            get { return _Element.GetType().Name; }
        }
        /// <summary>
        /// Возвращает id категории элемента.
        /// </summary>
        public int CategoryId
        {
            // Some elements have no category; -1 marks that case rather than throwing.
            get { return (_Element.Category != null) ? _Element.Category.Id.IntegerValue : -1; }
        }

        /// <summary>
        /// Получает в документе Guid фазы демонтиа для элемента.
        /// </summary>
        public string GetDemolishedPhaseGuid()
        {
            // Returns null when the element has no demolition phase; otherwise the phase element's
            // unique id.
            if (Element.DemolishedPhaseId != ElementId.InvalidElementId)
            {
                return Document.GetElement(Element.DemolishedPhaseId).UniqueId;
            }
            else return null;
        }

        /// <summary>
        /// Filled lazily by GetParameter and TryGetParameter; AddParameter overwrites an existing
        /// entry for the same code.
        /// </summary>
        protected Dictionary<CloudParameters, DictCloudParameter> _Parameters = new Dictionary<CloudParameters, DictCloudParameter>();
        /// <summary>
        /// Конструктор класс.
        /// </summary>
        /// <param name="element">Элемент Revit, для которого создается экземпляр.</param>
        /// <param name="transform">Трансформация к элементу (только для элементов, вложенных в экземпляры семейств)</param>
        /// <exception cref="ArgumentException">Исключение выкидывается, если полученный в качестве аргумента элемент нулевой.</exception>
        public CloudElement(Element element, Transform transform = null)
        {
            // A null element is rejected at once, since every property reads from it.
            _Element = element ?? throw new ArgumentException("Передан пустой элемент при инициализации элемента Северный Ветер.", nameof(element));
            _Transform = transform ?? Transform.Identity;
        }
        /// <summary>
        /// Возвращает параметр элемента по его коду
        /// </summary>
        public DictCloudParameter GetParameter(CloudParameters parameterCode)
        {
            // The first request for a code connects the parameter; later requests reuse the cached
            // entry.
            if (!_Parameters.ContainsKey(parameterCode))
            {
                AddParameter(parameterCode);
            }
            return _Parameters[parameterCode];
        }
        public bool TryGetParameter(CloudParameters parameterCode, out DictCloudParameter foundParameter)
        {
            foundParameter = null;
            // A cached code is returned without touching the element again.
            if (_Parameters.ContainsKey(parameterCode))
            {
                return _Parameters.TryGetValue(parameterCode, out foundParameter);
            }
            // Only a missing parameter is turned into false; any other exception from connecting
            // still propagates.
            try
            {
                AddParameter(parameterCode);
            }
            catch (ParameterNotFoundException)
            {
                return false;
            }
            return _Parameters.TryGetValue(parameterCode, out foundParameter);
        }
        /// <summary>
        /// Добавляет параметр к элементу Revit.
        /// </summary>
        /// <param name="parameterCode">Код облачного параметра</param>
        public DictCloudParameter AddParameter(CloudParameters parameterCode)
        {
            // Connects the entry returned by the shared dictionary to this element first and
            // stores it only then, so a failed connect leaves no entry for the code.
            DictCloudParameter parameter = CloudParametersDictionary.Instance[parameterCode];
            parameter.ConnectToElement(_Element);
            _Parameters[parameterCode] = parameter;
            return _Parameters[parameterCode];
        }

        /// <summary>
        /// Добавляет множество параметров к элементу Revit и возвращает их в виде словаря.
        /// </summary>
        /// <param name="parametersCodes">Список кодов облачных параметров для добавления.</param>
        /// <returns>Словарь, содержащий добавленные параметры с ключами в виде их кодов.</returns>
        public Dictionary<CloudParameters, DictCloudParameter> AddParameters(List<CloudParameters> parametersCodes)
        {
            Dictionary<CloudParameters, DictCloudParameter> parameters = new Dictionary<CloudParameters, DictCloudParameter>();
            // Each code goes through AddParameter, so duplicates in the list are reconnected and
            // the result keeps one entry per code.
            foreach (CloudParameters code in parametersCodes)
            {
                parameters[code] = AddParameter(code);
            }
            return parameters;
        }

        /// <summary>
        /// Возвращает Id компании-владельца элемента в виде строки.
        /// </summary>
        public string GetCompanyIdAsString()
        {
            // Throws if the company id parameter cannot be connected, because GetParameter does
            // not catch.
            return GetParameter(CloudParameters.HCP_COMPANYID).Value.AsInt.ToString();
        }
        /// <summary>
        /// Проверяет, является ли элемент искомым типом оборудования.
        /// </summary>
        public bool Is(EquipmentTypes equipmentType)
        {
            return EquipmentTypesDictionary.Instance.CheckEquipmentIs(this, equipmentType);
        }
    }
}
