/*
 * Holds program-wide values as writable public static fields: the product name and version,
 * contact details, a clipboard pause flag and the registration state.
 */
using System;

namespace MyTools
{
	public class SET
	{


		public static string Name = "CrazyInfo";
		public static string Version = "1.4";
		public static string WebPage = "http://www.lordavo.com";
		public static string EmailAddress = "webmaster@lordavo.com";
        public static bool ClipPause = false;


		public static bool SHAREWARE = false;
		public static bool REGISTERED = true;
        public static string CUSTOMER = "Freeware";
        public static string ORDERNR = "000001";
        public static string DATE = "08.05.2008";



	}
}
