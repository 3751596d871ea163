/*
 * Queries the Polish GUS REGON registry over SOAP 1.2 and maps the replies into
 * GusCompanyInformation. Each lookup first logs in with a user key to obtain a session id, then
 * sends that id as the sid header on a DaneSzukaj search. It then reads the REGON from the search
 * reply and requests the full legal-entity report for extra fields. Replies are never parsed as
 * XML; values are cut out of the raw text by locating entity-encoded opening and closing tags.
 * Login and the full report use blocking WebClient calls, while the search uses HttpClient
 * asynchronously.
 */
using Pelbefen.ExternalCommunication.GUSAndVIES.Models;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Pelbefen.ExternalCommunication.GUSAndVIES
{
    /// <summary>
    /// Class that provides basic information about company from GUS.
    /// GUS only provides information about companies registered in Poland.
    /// </summary>
    public class GUSApi
    {
        /// <summary>
        /// The login, search and full-report requests all go to this one endpoint, and the same
        /// address is repeated inside the hand-built login and report envelopes.
        /// </summary>
        private const string Url = "https://wyszukiwarkaregon.stat.gov.pl/wsBIR/UslugaBIRzewnPubl.svc";

        /// <summary>
        /// Returns the basic search fields, with the property number appended to the street: Ulica
        /// "Prosta" and property number "5" give "Prosta 5". Nip is copied from the argument, not
        /// read from the reply. A null user key is sent as empty text, and HTTP errors surface as
        /// exceptions rather than a null result.
        /// </summary>
        public static async Task<GusCompanyInformation> GetCompany(string userkey, string nip = "", string regon = "")
        {
            // Login to GUS service
            string sessionKey = gusLogin(userkey ?? "");

            // DaneSzukaj
            
            string response = await GetCompanyData(sessionKey, nip, regon);

            string name = GetStringBetweenGusTag(response, "Nazwa");
            // The full report needs a REGON, so it is taken from the search reply, which makes
            // this work for NIP searches too. If the search found nothing, the tag lookup gives
            // null, and the report is requested with an empty REGON.
            string propertyNumber = GetStringBetweenGusTag(getCompanyFullReport(sessionKey, GetStringBetweenGusTag(response, "Regon")), "praw_adSiedzNumerNieruchomosci");
            string street = GetStringBetweenGusTag(response, "Ulica");
            // When the Ulica tag is missing, null plus the suffix still gives a non-null string,
            // so the caller's fallback to the VIES address does not apply.
            if (!string.IsNullOrWhiteSpace(propertyNumber)) street += " " + propertyNumber;

            // Return response
            return new GusCompanyInformation
            {
                Name = GetStringBetweenGusTag(response, "Nazwa"),
                Province = GetStringBetweenGusTag(response, "Wojewodztwo"),
                City = GetStringBetweenGusTag(response, "Miejscowosc"),
                County = GetStringBetweenGusTag(response, "Powiat"),
                PostalCode = GetStringBetweenGusTag(response, "KodPocztowy"),
                Street = street,
                Regon = GetStringBetweenGusTag(response, "Regon"),
                Nip = nip
            };
        }

        /// <summary>
        /// Variant for the CRU flow that uses the same login, search and full report. Property
        /// number and commune are returned as separate fields, and the street is left without the
        /// number. When only a REGON is given, the NIP is read from the report's praw_nip tag; when
        /// only a NIP is given, the REGON comes from the search reply.
        /// </summary>
        public static async Task<GusCompanyInformation> GetCompanyForCRU(string userkey, string nip = "", string regon = "")
        {
            // Login to GUS service
            string sessionKey = gusLogin(userkey ?? "");

            // DaneSzukaj
            string response = await GetCompanyData(sessionKey, nip, regon);
            string name = GetStringBetweenGusTag(response, "Nazwa");
            // The report is fetched once and then read for the property number, the commune and
            // possibly the NIP.
            string fullRaport = getCompanyFullReport(sessionKey, GetStringBetweenGusTag(response, "Regon"));
            string propertyNumber = GetStringBetweenGusTag(fullRaport, "praw_adSiedzNumerNieruchomosci");
            string commune = GetStringBetweenGusTag(fullRaport, "praw_adSiedzGmina_Nazwa");
            string street = GetStringBetweenGusTag(response, "Ulica");

            // Return response
            return new GusCompanyInformation
            {
                Name = GetStringBetweenGusTag(response, "Nazwa"),
                Province = GetStringBetweenGusTag(response, "Wojewodztwo"),
                City = GetStringBetweenGusTag(response, "Miejscowosc"),
                County = GetStringBetweenGusTag(response, "Powiat"),
                PostalCode = GetStringBetweenGusTag(response, "KodPocztowy"),
                Street = street,
                Regon = string.IsNullOrWhiteSpace(regon) ? GetStringBetweenGusTag(response, "Regon") : regon,
                Nip = string.IsNullOrWhiteSpace(nip) ? GetStringBetweenGusTag(fullRaport, "praw_nip") : nip,
                PropertyNumber = propertyNumber,
                Commune = commune
            };
        }

        /// <summary>
        /// Opens a GUS session and returns the text between the ZalogujResult tags of the reply.
        /// This id must be obtained before any search or report, since both send it as the sid
        /// header. Request and reply are converted as ASCII. If the reply has no closing
        /// ZalogujResult tag, GetStringBetween throws and the exception reaches the caller.
        /// </summary>
        public static string gusLogin(string userKey)
        {
            WebClient client = new WebClient();
            client.Headers.Add("Content-Type", "application/soap+xml; charset=utf-8");

            // Request login
            string request = "";
            request += "<soap:Envelope xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:ns=\"http://CIS/BIR/PUBL/2014/07\">" + System.Environment.NewLine;
            // The WS-Addressing To and Action headers name the endpoint and the Zaloguj operation;
            // the search and report envelopes carry the same headers with their own operation
            // names.
            request += "<soap:Header xmlns:wsa=\"http://www.w3.org/2005/08/addressing\">" + System.Environment.NewLine;
            request += "<wsa:To>https://wyszukiwarkaregon.stat.gov.pl/wsBIR/UslugaBIRzewnPubl.svc</wsa:To>"
                + System.Environment.NewLine;
            request += "<wsa:Action>http://CIS/BIR/PUBL/2014/07/IUslugaBIRzewnPubl/Zaloguj</wsa:Action></soap:Header>"
                + System.Environment.NewLine;
            request += "    <soap:Body>" + System.Environment.NewLine;
            request += "      <ns:Zaloguj>" + System.Environment.NewLine;
            request += "         <ns:pKluczUzytkownika>" + userKey + "</ns:pKluczUzytkownika>" + System.Environment.NewLine;
            request += "      </ns:Zaloguj>" + System.Environment.NewLine;
            request += "    </soap:Body>" + System.Environment.NewLine;
            request += "</soap:Envelope>" + System.Environment.NewLine;

            // Send request
            byte[] data_to_post = System.Text.Encoding.ASCII.GetBytes(request);
            byte[] byte_response = client.UploadData(Url, "POST", data_to_post);
            client.Dispose();

            // Get session id
            return GetStringBetween(System.Text.Encoding.ASCII.GetString(byte_response), "<ZalogujResult>", "</ZalogujResult>");
        }

        /// <summary>
        /// Runs the DaneSzukaj search with a new HttpClient and returns the raw SOAP reply text.
        /// EnsureSuccessStatusCode turns a non-2xx status into an HttpRequestException, so an error
        /// reply is never returned as data.
        /// </summary>
        private static async Task<string> GetCompanyData(string sessionKey, string nip = "", string regon = "")
        {
            using var client = new HttpClient();

            // Add sessionKey to header
            client.DefaultRequestHeaders.Add("sid", sessionKey);

            // DaneSzukaj
            string envelope = BuildDaneSzukajEnvelope(nip, regon);
            using var content = new StringContent(
                envelope,
                Encoding.UTF8,
                "application/soap+xml"
            );

            HttpResponseMessage response = await client.PostAsync(Url, content);
            response.EnsureSuccessStatusCode();

            string responseContent = await response.Content.ReadAsStringAsync();

            return responseContent;
        }

        /// <summary>
        /// Requests the PublDaneRaportPrawna full report for one REGON and returns the raw reply
        /// decoded as UTF-8, unlike the login reply, which is decoded as ASCII.
        /// </summary>
        private static string getCompanyFullReport(string sessionKey, string regon)
        {
            WebClient client = new WebClient();
            client.Headers.Add("Content-Type", "application/soap+xml; charset=utf-8");

            // Add sessionKey to header
            client.Headers.Add("sid", sessionKey);

            string response = string.Empty;

            // DanePobierzPelnyRaport
            string request = "";
            request += "<soap:Envelope xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:ns=\"http://CIS/BIR/PUBL/2014/07\" xmlns:dat=\"http://CIS/BIR/PUBL/2014/07/DataContract\">" + System.Environment.NewLine;
            request += "<soap:Header xmlns:wsa=\"http://www.w3.org/2005/08/addressing\">" + System.Environment.NewLine;
            request += "<wsa:To>https://wyszukiwarkaregon.stat.gov.pl/wsBIR/UslugaBIRzewnPubl.svc</wsa:To>"
                + System.Environment.NewLine;
            request += "<wsa:Action>http://CIS/BIR/PUBL/2014/07/IUslugaBIRzewnPubl/DanePobierzPelnyRaport</wsa:Action></soap:Header>"
                + System.Environment.NewLine;
            request += "<soap:Body>" + System.Environment.NewLine;
            request += "<ns:DanePobierzPelnyRaport> " + System.Environment.NewLine;
            request += "<ns:pRegon>" + regon + "</ns:pRegon> " + System.Environment.NewLine;
            request += "<ns:pNazwaRaportu>PublDaneRaportPrawna</ns:pNazwaRaportu> " + System.Environment.NewLine;
            request += "</ns:DanePobierzPelnyRaport>" + System.Environment.NewLine;
            request += "</soap:Body>" + System.Environment.NewLine;
            request += "</soap:Envelope>" + System.Environment.NewLine;

            // Send request
            byte[] data_to_post = System.Text.Encoding.ASCII.GetBytes(request);
            byte[] byte_response = client.UploadData(Url, "POST", data_to_post);
            return response = System.Text.Encoding.UTF8.GetString(byte_response);
        }

        /// <summary>
        /// Posts a fixed body with the sid header to the separate TERYT endpoint and returns the
        /// raw reply decoded as UTF-8. Nothing in the request depends on a company.
        /// </summary>
        public static async Task<string> GetLocalization(string sessionKey)
        {
            // Create client and set POST header
            WebClient client = new WebClient();
            client.Headers.Add("Content-Type", "application/soap+xml; charset=utf-8");

            // Add sessionKey to header
            client.Headers.Add("sid", sessionKey);

            string response = string.Empty;

            string request = "";
            request += "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + System.Environment.NewLine;
            request += "<xs:schema xmlns:a=\"http://schemas.datacontract.org/2004/07/TerytUslugaWs1\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\" attributeFormDefault=\"unqualified\" elementFormDefault=\"qualified\" targetNamespace=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xs=\"http://www.w3.org/2001/XMLSchema\">"
                + System.Environment.NewLine;
            request += "<xs:import namespace=\"http://tempuri.org/\" />" + System.Environment.NewLine;
            request += "<xs:element name=\"Envelope\">\n" +
                       " <xs:complexType>\n" +
                       " <xs:sequence>\n" +
                       " <xs:element name=\"Header\" />\n" +
                       " <xs:element name=\"Body\">\n" +
                       " <xs:complexType>\n" +
                       " <xs:sequence>\n" +
                       " <xs:element xmlns:q1=\"http://tempuri.org/\"\n" +
                       "ref=\"q1:PobierzListeMiejscowosciWGminieResponse\" />\n" +
                       " </xs:sequence>\n" +
                       " </xs:complexType>\n" +
                       " </xs:element>\n" +
                       " </xs:sequence>\n" +
                       " </xs:complexType>\n" +
                       " </xs:element>\n" +
                       "</xs:schema>";
            // Send request
            byte[] data_to_post = System.Text.Encoding.ASCII.GetBytes(request);
            byte[] byte_response = client.UploadData("https://uslugaterytws1.stat.gov.pl/terytws1.svc", "POST", data_to_post);
            return response = System.Text.Encoding.UTF8.GetString(byte_response);
        }

        /// <summary>
        /// Fills both the NIP and REGON slots from the arguments. Callers pass one and leave the
        /// other as its empty default, so the search runs on whichever is set. The other search
        /// criteria are sent as empty elements.
        /// </summary>
        private static string BuildDaneSzukajEnvelope(string nip, string regon)
        {
            return $@"<?xml version=""1.0"" encoding=""utf-8""?>
<soap:Envelope
    xmlns:soap=""http://www.w3.org/2003/05/soap-envelope""
    xmlns:ns=""http://CIS/BIR/PUBL/2014/07""
    xmlns:dat=""http://CIS/BIR/PUBL/2014/07/DataContract"">

    <soap:Header xmlns:wsa=""http://www.w3.org/2005/08/addressing"">
        <wsa:To>{Url}</wsa:To>
        <wsa:Action>
            http://CIS/BIR/PUBL/2014/07/IUslugaBIRzewnPubl/DaneSzukaj
        </wsa:Action>
    </soap:Header>

    <soap:Body>
        <ns:DaneSzukaj>
            <ns:pParametryWyszukiwania>
                <dat:Krs></dat:Krs>
                <dat:Krsy></dat:Krsy>
                <dat:Nip>{nip}</dat:Nip>
                <dat:Nipy></dat:Nipy>
                <dat:Regon>{regon}</dat:Regon>
                <dat:Regony14zn></dat:Regony14zn>
                <dat:Regony9zn></dat:Regony9zn>
            </ns:pParametryWyszukiwania>
        </ns:DaneSzukaj>
    </soap:Body>

</soap:Envelope>";
        }

        /// <summary>
        /// Results arrive as XML text escaped inside the SOAP reply, so tags are matched in their
        /// entity-encoded form, and the closing tag must be followed by an encoded carriage return.
        /// For the tag Nazwa, it takes the text from &amp;lt;Nazwa&amp;gt; up to
        /// &amp;lt;/Nazwa&amp;gt;&amp;#xD;. Any exception from the cut, such as a missing closing
        /// tag, becomes null.
        /// </summary>
        private static string GetStringBetweenGusTag(string val, string tag)
        {
            try
            {
                return GetStringBetween(val, "&lt;" + tag + "&gt;", "&lt;/" + tag + "&gt;&#xD;");
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the text between the first occurrence of from and the first occurrence of to.
        /// For "&lt;R&gt;abc&lt;/R&gt;" with "&lt;R&gt;" and "&lt;/R&gt;", start is 0+3=3 and end
        /// is 6, so Substring(3, 3) gives "abc". A missing to makes end -1, and the negative length
        /// throws. A missing from does not throw by itself, since start becomes from.Length - 1.
        /// </summary>
        private static string GetStringBetween(string val, string from, string to)
        {
            int start = val.IndexOf(from) + from.Length;
            int end = val.IndexOf(to);
            return val.Substring(start, end - start);
        }
    }
}
