/*
 * Defines a tip made of a heading, body text and a URL.
 */
namespace JW_Scheduler.Models {
    public class Tip {
        public string Heading {
            get; set;
        }
        public string Text {
            get; set;
        }
        public string URL {
            get; set;
        }
    }
}
