/*
 * Data contract for one consumer record passed between the member service and its callers. Each
 * operation fills only some of these members and leaves the rest at their defaults.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DaltaVia.contentPages.Member
{
    [DataContract]
    public class Consumer
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Account { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Notice { get; set; }

        [DataMember]
        public DateTime LastChange { get; set; }

        [DataMember]
        public string LastUser { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string ServiceAddress { get; set; }

        [DataMember]
        public string Location { get; set; }

        /// <summary>
        /// GetConsumerDetails sets this true only when it fills SpecificColumnList. In that case
        /// the fixed fields other than ID stay empty, and the dictionary is keyed by display label.
        /// </summary>
        [DataMember]
        public bool UseSpecificColumnList { get; set; }

        [DataMember]
        public Dictionary<string, string> SpecificColumnList { get; set; }
    }
}
