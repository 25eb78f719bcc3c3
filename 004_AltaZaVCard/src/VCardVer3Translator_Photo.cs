/*
 * Adds one photo to the contact from a PHOTO line: as a URI when VALUE=URI, otherwise as base64
 * data that must carry ENCODING=B. A single optional TYPE entry is copied onto the photo. Earlier
 * PHOTO lines are not checked, so a contact can collect several photos, and the parsed bit is
 * still set each time.
 */
using System;
using System.Collections.Specialized;
using AltaZa.Util.Collections.Specialized;

namespace AltaZa.VCard {
    internal class VCardVer3Translator_Photo : VCardVer3Translator {
        public override void Translate(VCardVer3ContentLine fromContentLine, VCardContact toContact, ref VCardVer3ProfileTypeName parsed) {
            ValidateIsEmptyLanguage(fromContentLine.TypeParameterLanguage);
            ValidateValue(fromContentLine.TypeParameterValue);
            ValidateType(fromContentLine.ProfileTypeType);

            VCardPhoto vCardPhoto;
            // With VALUE=URI the ENCODING parameter must be absent. The only other accepted VALUE
            // is none, which requires encoding B.
            if (fromContentLine.TypeParameterValue == VCardVer3ParameterTypeValue.Uri) {
                ValidateIsEmptyEncoding(fromContentLine.TypeParameterEncoding);
                vCardPhoto = new VCardPhoto(VCardVer3ValueParser.ToUriValue(fromContentLine.ProfileTypeValue));
            } else {
                ValidateEncoding(fromContentLine.TypeParameterEncoding);
                vCardPhoto = new VCardPhoto(VCardVer3ValueParser.ToBinaryValue(fromContentLine.ProfileTypeValue));
            }

            // ValidateType above allows at most one TYPE entry, so index 0 is the whole type when
            // one is present.
            vCardPhoto.Type = fromContentLine.ProfileTypeType.Count > 0 ? fromContentLine.ProfileTypeType[0] : String.Empty;

            toContact.Photos.Add(vCardPhoto);

            parsed |= VCardVer3ProfileTypeName.Photo;
        }
        private static void ValidateValue(VCardVer3ParameterTypeValue value) {
            switch (value) {
                case VCardVer3ParameterTypeValue.None:
                case VCardVer3ParameterTypeValue.Uri:
                    break;
                default:
                    throw new VCardException("Invalid type parameter value for PHOTO");
            }
        }
        private static void ValidateEncoding(VCardVer3ParameterTypeEncoding encoding) {
            if (encoding != VCardVer3ParameterTypeEncoding.B) throw new VCardException("Invalid type parameter encoding for PHOTO");
        }
        private static void ValidateType(StringCollection type) {
            if (type.Count > 1) throw new VCardException("Addition profile type type for PHOTO");
        }
    }
}
