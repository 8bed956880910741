/*
 * Holds one student record as a flat set of settable properties with no logic: identity,
 * admission, family, guardian, medical, document, sibling and transport fields. It also carries
 * suffixed copies such as id1, id2 and id3 and a few display fields at the end. Most fields are
 * typed Object, so they can carry any value or null and a reader must check or cast before use.
 * The string, int, double and DateTime ones have fixed types.
 */
using System;

namespace learnmgmt.Models
{
    public class Student
    {

        /// <summary>
        /// As an int, id reads 0 when never assigned rather than null, so 0 cannot be told apart
        /// from a missing value.
        /// </summary>
        public int id { get; set; }

        public string admission_number { get; set; }

        /// <summary>
        /// Dates such as admission_date and dob are plain strings here, so this class enforces and
        /// parses no date format.
        /// </summary>
        public string admission_date { get; set; }

        public string first_name { get; set; }

        public string last_name { get; set; }

        public int class_id { get; set; }

        public int section_id { get; set; }

        public string dob { get; set; }

        public string gender { get; set; }

        /// <summary>
        /// From here on most fields are Object: a reader gets back whatever was stored, so
        /// comparing or formatting needs a type check or cast first.
        /// </summary>
        public Object blood_group { get; set; }

        public Object birth_place { get; set; }

        public Object nationality { get; set; }

        public Object mother_tounge { get; set; }

        public Object category { get; set; }

        public Object religion { get; set; }

        public Object Route { get; set; }

        public string Address1 { get; set; }

        public Object Address2 { get; set; }

        public Object pincode { get; set; }

        public Object country { get; set; }

        public string phone_number { get; set; }

        public Object mobile { get; set; }

        public Object email { get; set; }

        public string image { get; set; }

        public Object sms_alert { get; set; }

        public string father_name { get; set; }

        public string mother_name { get; set; }

        public Object father_education { get; set; }

        public Object mother_education { get; set; }

        public Object father_occupation { get; set; }

        public Object mother_occupation { get; set; }

        public Object father_income { get; set; }

        public Object mother_income { get; set; }

        public string father_mobile { get; set; }

        public string mother_mobile { get; set; }

        public Object father_email { get; set; }

        public Object mother_email { get; set; }

        public Object father_officeaddress { get; set; }

        public Object mother_officeaddress { get; set; }

        public Object gaurdian_name { get; set; }

        public Object gaurdian_education { get; set; }

        public Object gaurdian_occupation { get; set; }

        public Object gaurdian_income { get; set; }

        public Object gaurdian_mobile { get; set; }

        public Object gaurdian_email { get; set; }

        public Object relation { get; set; }

        public Object gaurdian_oaddress { get; set; }

        public Object gaurdian_Haddress { get; set; }

        public Object school_name { get; set; }

        /// <summary>
        /// The @ prefix lets the C# keyword class serve as the property name; the property itself
        /// is named class, without the @.
        /// </summary>
        public Object @class { get; set; }

        public Object Board { get; set; }

        public Object Marks { get; set; }

        public Object Result { get; set; }

        /// <summary>
        /// is_active is an int, not a bool, so any integer can be stored; is_active1 and is_active2
        /// below are separate ints with their own values.
        /// </summary>
        public int is_active { get; set; }

        public Object Created_on { get; set; }

        public Object Created_by { get; set; }

        public Object updated_on { get; set; }

        public Object updated_by { get; set; }

        public Object City { get; set; }

        public Object State { get; set; }

        public string parents_username { get; set; }

        /// <summary>
        /// Password is a plain settable string on the model, stored next to parents_username.
        /// </summary>
        public string Password { get; set; }

        public string session { get; set; }

        public Object adhaar_no { get; set; }

        /// <summary>
        /// edustarid is a string; edustarid1 near the end is a different property and may hold a
        /// different value.
        /// </summary>
        public string edustarid { get; set; }

        public Object transportfee { get; set; }

        public Object remarks { get; set; }

        public string student_type { get; set; }

        public Object temp_route { get; set; }

        public Object admission_type { get; set; }

        public Object house { get; set; }

        public Object comp_charges { get; set; }

        public Object sci_charges { get; set; }

        public Object first_sibling { get; set; }

        public Object second_sibling { get; set; }

        public Object reportcard_date { get; set; }

        public Object total_days { get; set; }

        public Object attended_days { get; set; }

        public Object family_photo { get; set; }

        public Object mother_photo { get; set; }

        public Object father_photo { get; set; }

        public Object birth_certificate { get; set; }

        public Object adhaar_certificate { get; set; }

        public Object roll_number { get; set; }

        public Object height { get; set; }

        public Object weight { get; set; }

        public Object migrate_to { get; set; }

        public Object dues_tilldate { get; set; }

        public Object srn_no { get; set; }

        public Object ReferenceNo { get; set; }

        public Object discount_apply { get; set; }

        public Object father_image { get; set; }

        public Object mother_image { get; set; }

        public Object gaurdian_image { get; set; }

        public Object migration_updatedby { get; set; }

        public Object migration_updatedon { get; set; }

        public Object totaldays { get; set; }

        public Object domicile { get; set; }

        public Object student_cast { get; set; }

        public Object student_castcertificate { get; set; }

        public Object student_castCertificateissuedate { get; set; }

        public Object student_castIssueAuthority { get; set; }

        public Object father_aadharNo { get; set; }

        public Object mother_aadharNo { get; set; }

        public Object father_designation { get; set; }

        public Object mother_designation { get; set; }

        public Object father_IncometaxPayer { get; set; }

        public Object mother_IncometaxPayer { get; set; }

        public Object mother_workingHour { get; set; }

        public Object student_lookafterSchool { get; set; }

        public Object eye_right { get; set; }

        public Object eye_left { get; set; }

        public Object ear_left { get; set; }

        public Object ear_right { get; set; }

        public Object teeth { get; set; }

        public Object studentCastOther { get; set; }

        public Object copyofBirthCertificate { get; set; }

        public Object parentsPassportImage { get; set; }

        public Object studentPassportImage { get; set; }

        public Object studentPreviousSchoolTC { get; set; }

        public Object studentMisPortalTc { get; set; }

        public Object studentOriginalMarksheet { get; set; }

        public Object copyofresidentAddress { get; set; }

        public Object aadharcardPerentsChild { get; set; }

        public Object castCertificcate { get; set; }

        public Object father_officePhone { get; set; }

        public Object mother_officePhone { get; set; }

        public Object guardianAadhar { get; set; }

        public Object alergy_stemtilforNausea { get; set; }

        public Object alergy_aleridForAllergy { get; set; }

        public Object alergy_crocinDisprinbodyache { get; set; }

        public Object alergy_stomachachemedicine { get; set; }

        public Object alergy_dettolandSavalon { get; set; }

        public Object siblingOtherSchool_name1 { get; set; }

        public Object siblingOtherSchool_class1 { get; set; }

        public Object siblingOtherSchool_school1 { get; set; }

        public Object siblingOtherSchool_name2 { get; set; }

        public Object siblingOtherSchool_class2 { get; set; }

        public Object siblingOtherSchool_school2 { get; set; }

        public Object doc_namephone { get; set; }

        public Object other_allergy { get; set; }

        public Object Chronic_ailments { get; set; }

        public Object middle_name { get; set; }

        public Object discount_remarks { get; set; }

        public Object physical_activity { get; set; }

        public Object cultural_activity { get; set; }

        /// <summary>
        /// The numbered block starting with id1 repeats names already used above (id, is_active,
        /// created_on, Description) with suffixes, because C# allows only one property of a given
        /// name per class.
        /// </summary>
        public int id1 { get; set; }

        public string course_name { get; set; }

        public string Description { get; set; }

        public int is_active1 { get; set; }

        /// <summary>
        /// created_on1 and updated_on1 are DateTime, a value type, so when unset they read
        /// DateTime.MinValue instead of null, unlike the Object-typed Created_on.
        /// </summary>
        public DateTime created_on1 { get; set; }

        public int created_by1 { get; set; }

        public DateTime updated_on1 { get; set; }

        public int updated_by1 { get; set; }

        /// <summary>
        /// id2 and class_id1 are ints, while id3 below is object, so the three id copies cannot all
        /// be read the same way.
        /// </summary>
        public int id2 { get; set; }

        public int class_id1 { get; set; }

        public string section { get; set; }

        public string Description1 { get; set; }

        public int is_active2 { get; set; }

        public object Created_on2 { get; set; }

        public object Created_by2 { get; set; }

        /// <summary>
        /// updated_on2 and updated_by2 fall back to DateTime.MinValue and 0 when unset, while
        /// Created_on2 and Created_by2 above stay null.
        /// </summary>
        public DateTime updated_on2 { get; set; }

        public int updated_by2 { get; set; }

        /// <summary>
        /// Every field from id3 down to transport_session is object-typed, so any of them can be
        /// null and needs a cast before use.
        /// </summary>
        public object id3 { get; set; }

        public object route_name { get; set; }

        public object vehicle_number { get; set; }

        public object driver_name { get; set; }

        public object helper_name { get; set; }

        public object contact_number { get; set; }

        public object total_seats { get; set; }

        public object description2 { get; set; }

        public object created_by3 { get; set; }

        public object created_on3 { get; set; }

        public object update_by { get; set; }

        public object updated_on3 { get; set; }

        public object user_id { get; set; }

        public object bus_name { get; set; }

        public object bus_no { get; set; }

        public object both { get; set; }

        public object up { get; set; }

        public object down { get; set; }

        public object transport_session { get; set; }

        /// <summary>
        /// Name, ad_date, st_dob and transport are strings separate from first_name, admission_date
        /// and dob; nothing in this class fills them from those fields.
        /// </summary>
        public string Name { get; set; }
        public string ad_date { get; set; }
        public string st_dob { get; set; }
        public string transport { get; set; }

        public string edustarid1 { get; set; }
        /// <summary>
        /// Birthday, Feecoming and DueDate are strings, and this class parses none of them into
        /// dates.
        /// </summary>
        public string Birthday { get; set; }
        public string Feecoming { get; set; }
        /// <summary>
        /// TotalAmount is a double and reads 0 when unassigned, so a zero total and a missing total
        /// look the same.
        /// </summary>
        public double TotalAmount { get; set; }
        public string DueDate { get; set; }
    }
}
