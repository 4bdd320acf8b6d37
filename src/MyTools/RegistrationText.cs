/*
 * Holds the English texts for the registration screen as public static fields. They are read
 * through the class name and, since none is readonly, can be replaced at run time.
 */
using System;

namespace MyTools
{
	public class RegistrationText
	{
		public static string in_version = "Version";
		public static string reg_shareware = "This is the Shareware Version!";
		public static string reg_not_registred = "Full version not registered yet!";
		public static string reg_licensed_for = "This product is licensed for";
		public static string reg_registration_no = "Registration No.";
		public static string reg_reg = "Register";
		public static string reg_please = "Please register your copy!";
		public static string reg_ok = "You are already running the registered full version!";
		/// <summary>
		/// The six reg_need strings form numbered steps in order; reg_need1 and reg_need6 stop
		/// without finishing their sentences.
		/// </summary>
		public static string reg_need1 = "1. Please run the program on this PC which should be registered for";
		public static string reg_need2 = "2. Insert your name";
		public static string reg_need3 = "3. Insert your order number";
		public static string reg_need4 = "4. Press this button to generate the key-info file!";
		/// <summary>
		/// The file name here is literal text and is not filled in with an actual order number.
		/// </summary>
		public static string reg_need5 = "5. The file > keyinfo_ordernumber.kyi < is now generated in the program directory.";
		public static string reg_need6 = "6. To get your own key send this file by email to";
		public static string reg_button = "Generate the key-info file!";
	}
}
