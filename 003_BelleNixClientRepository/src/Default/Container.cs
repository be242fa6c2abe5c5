/*
 * Gives client code one OData V4 context for the customer service, exposing the Emails, Users,
 * UserTeams and UserTeamsExtended entity sets as queries and as targets for new entities. Both
 * constructors point the context at a service root, send type names as full CLR names and take the
 * service model from GeneratedEdmModel. GeneratedEdmModel parses its static ParsedModel from an
 * embedded EDMX string on first use. GetServiceModelAsync can replace that shared model with one
 * read from the server's $metadata, and later reads through GetInstance then return the
 * replacement. The second constructor also sends all traffic through an HttpClient the caller
 * supplies.
 */
using Microsoft.OData.Client;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Default
{
    public class Container : Microsoft.OData.Client.DataServiceContext
    {
        /// <summary>
        /// Initialize a new Container object.
        /// </summary>
        public Container(global::System.Uri serviceRoot) : 
                base(serviceRoot, Microsoft.OData.Client.ODataProtocolVersion.V4)
        {
            // Type names are resolved to their full CLR names, so client classes must live in
            // namespaces matching the server schema, such as BelleNix.Entities.Customers,
            // or requests name types the server does not know.
            this.ResolveName = new global::System.Func<global::System.Type, string>(this.ResolveNameFromType);
            // LoadServiceModel holds a method, not a model, so GetInstance reads ParsedModel when
            // the client asks for the model rather than when this constructor runs.
            this.Format.LoadServiceModel = GeneratedEdmModel.GetInstance;
            // Switches the context to OData JSON payloads; reading and writing them relies on the
            // service model supplied through LoadServiceModel to map JSON onto the client types.
            this.Format.UseJson();
        }

        /// <summary>
        /// Initialize a new Container object.
        /// </summary>
        public Container(global::System.Uri serviceRoot, global::System.Net.Http.HttpClient httpClient) : 
                base(serviceRoot, Microsoft.OData.Client.ODataProtocolVersion.V4)
        {
            this.ResolveName = new global::System.Func<global::System.Type, string>(this.ResolveNameFromType);
            this.Format.UseJson();
            // Every request goes out through the httpClient given, with its headers and handlers.
            this.HttpClientFactory = new SuppliedHttpClientFactory(httpClient);
            // Uses the same shared model as the first constructor, so both kinds of Container
            // describe the service alike unless GetServiceModelAsync has replaced ParsedModel.
            this.Format.LoadServiceModel = GeneratedEdmModel.GetInstance;
        }

        /// <summary>
        /// Hands out the one HttpClient that the caller gave the Container.
        /// </summary>
        private sealed class SuppliedHttpClientFactory : global::System.Net.Http.IHttpClientFactory
        {
            /// <summary>
            /// The one client handed out for every request; set once in the constructor and never
            /// replaced.
            /// </summary>
            private readonly global::System.Net.Http.HttpClient _httpClient;

            public SuppliedHttpClientFactory(global::System.Net.Http.HttpClient httpClient)
            {
                this._httpClient = httpClient;
            }

            /// <summary>
            /// The name argument is ignored, so whatever name the OData client asks for it gets the
            /// same instance, and that client's base address, default headers and handlers apply to
            /// every request from this context.
            /// </summary>
            public global::System.Net.Http.HttpClient CreateClient(string name)
            {
                return this._httpClient;
            }
        }

        /// <summary>
        /// Since the namespace configured for this service reference
        /// in Visual Studio is different from the one indicated in the
        /// server schema, use type-mappers to map between the two.
        /// </summary>
        protected string ResolveNameFromType(global::System.Type clientType)
        {
            // Returns the full CLR name unchanged, for example
            // "BelleNix.Entities.Customers.User". This only works while the client
            // namespaces match the schema namespaces.
            return clientType.FullName;
        }

        /// <summary>
        /// Reads the live CSDL from the service and makes it the model that GetInstance returns
        /// from then on, because the result is written to the static GeneratedEdmModel.ParsedModel
        /// as well as being returned.
        /// </summary>
        public static async Task<Microsoft.OData.Edm.IEdmModel> GetServiceModelAsync(HttpClient httpClient)
        {
            // "$metadata" is a relative URI, so httpClient needs a BaseAddress pointing at the
            // service root; a non-success status makes GetStreamAsync throw before ParsedModel is
            // touched.
            using (var metadataStream = await httpClient.GetStreamAsync("$metadata"))
            using (var reader = System.Xml.XmlReader.Create(metadataStream))
            {
                // Parse throws on CSDL it cannot read, in which case the assignment never happens
                // and the previous model stays in place.
                return GeneratedEdmModel.ParsedModel = Microsoft.OData.Edm.Csdl.CsdlReader.Parse(reader);
            }
        }

        /// <summary>
        /// Each of the four set properties builds its DataServiceQuery on first read and caches it
        /// in the matching private field, so repeated reads return the same query object. The
        /// string passed to CreateQuery, here "Emails", must equal an EntitySet name in the model.
        /// </summary>
        public Microsoft.OData.Client.DataServiceQuery<BelleNix.Entities.Customers.EmailMetadata> Emails
        {
            get
            {
                if ((this._Emails == null))
                {
                    this._Emails = base.CreateQuery<BelleNix.Entities.Customers.EmailMetadata>("Emails");
                }
                return this._Emails;
            }
        }
    
        public Microsoft.OData.Client.DataServiceQuery<BelleNix.Entities.Customers.User> Users
        {
            get
            {
                if ((this._Users == null))
                {
                    this._Users = base.CreateQuery<BelleNix.Entities.Customers.User>("Users");
                }
                return this._Users;
            }
        }
    
        public Microsoft.OData.Client.DataServiceQuery<BelleNix.Entities.Customers.UserTeam> UserTeams
        {
            get
            {
                if ((this._UserTeams == null))
                {
                    this._UserTeams = base.CreateQuery<BelleNix.Entities.Customers.UserTeam>("UserTeams");
                }
                return this._UserTeams;
            }
        }
    
        /// <summary>
        /// UserTeamsExtended is its own entity set of the derived type UserTeamExtended, not a
        /// filter over UserTeams.
        /// </summary>
        public Microsoft.OData.Client.DataServiceQuery<BelleNix.Entities.Customers.Non_Mapped.UserTeamExtended> UserTeamsExtended
        {
            get
            {
                if ((this._UserTeamsExtended == null))
                {
                    this._UserTeamsExtended = base.CreateQuery<BelleNix.Entities.Customers.Non_Mapped.UserTeamExtended>("UserTeamsExtended");
                }
                return this._UserTeamsExtended;
            }
        }
        /// <summary>
        /// Adds an object to the Emails.
        /// </summary>
        public void AddToEmails(BelleNix.Entities.Customers.EmailMetadata emailMetadata)
        {
            // AddObject only starts tracking the entity as added in this context; nothing reaches
            // the server until SaveChanges is called, which then posts it to the Emails set.
            base.AddObject("Emails", emailMetadata);
        }
    
        /// <summary>
        /// Adds an object to the Users.
        /// </summary>
        public void AddToUsers(BelleNix.Entities.Customers.User user)
        {
            base.AddObject("Users", user);
        }
    
        /// <summary>
        /// Adds an object to the UserTeams.
        /// </summary>
        public void AddToUserTeams(BelleNix.Entities.Customers.UserTeam userTeam)
        {
            base.AddObject("UserTeams", userTeam);
        }
    
        /// <summary>
        /// Adds an object to the UserTeamsExtended.
        /// </summary>
        public void AddToUserTeamsExtended(BelleNix.Entities.Customers.Non_Mapped.UserTeamExtended userTeamExtended)
        {
            // The derived type has its own set name, so it is posted to UserTeamsExtended rather
            // than UserTeams even though UserTeamExtended derives from UserTeam.
            base.AddObject("UserTeamsExtended", userTeamExtended);
        }

        /// <summary>
        /// An entity set representing collection of Emails.
        /// </summary>
        private Microsoft.OData.Client.DataServiceQuery<BelleNix.Entities.Customers.EmailMetadata> _Emails;

        /// <summary>
        /// An entity set representing collection of Users.
        /// </summary>
        private Microsoft.OData.Client.DataServiceQuery<BelleNix.Entities.Customers.User> _Users;

        /// <summary>
        /// An entity set representing collection of UserTeams.
        /// </summary>
        private Microsoft.OData.Client.DataServiceQuery<BelleNix.Entities.Customers.UserTeam> _UserTeams;

        /// <summary>
        /// An entity set representing collection of UserTeamsExtended.
        /// </summary>
        private Microsoft.OData.Client.DataServiceQuery<BelleNix.Entities.Customers.Non_Mapped.UserTeamExtended> _UserTeamsExtended;
        
        /// <summary>
        /// Static class used to store the deserialized representation of the EDM model used in this application.
        /// </summary>
        private abstract class GeneratedEdmModel
        {
        
            /// <summary>
            /// Static initializer, so the embedded EDMX is parsed once per process when
            /// GeneratedEdmModel is first touched, including by GetServiceModelAsync before it
            /// overwrites the field. If parsing fails, the InvalidOperationException from
            /// LoadModelFromString reaches callers wrapped in a TypeInitializationException.
            /// </summary>
            public static Microsoft.OData.Edm.IEdmModel ParsedModel = LoadModelFromString();
            /// <summary>
            /// Holds three schemas. The first has the entity types EmailMetadata, User, UserTeam,
            /// Role and Team, the second has UserTeamExtended deriving from UserTeam, and Default
            /// has the EmailFolderType enum (Inbox 0, Sent 1) and the entity container. Role and
            /// Team have no entity set, so they are reached only through navigation properties. The
            /// set names here must stay in step with the strings passed to CreateQuery and
            /// AddObject.
            /// </summary>
            private const string Edmx = @"<edmx:Edmx xmlns:edmx=""http://docs.oasis-open.org/odata/ns/edmx"" Version=""4.0""><edmx:DataServices><Schema xmlns=""http://docs.oasis-open.org/odata/ns/edm"" Namespace=""BelleNix.Entities.Customers""><EntityType Name=""EmailMetadata""><Key><PropertyRef Name=""Id"" /></Key><Property Name=""Id"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""UserId"" Type=""Edm.Int32"" /><Property Name=""EmailId"" Type=""Edm.String"" /><Property Name=""ThreadId"" Type=""Edm.String"" /><Property Name=""StoreId"" Type=""Edm.String"" /><Property Name=""CreatedDate"" Type=""Edm.DateTimeOffset"" Nullable=""false"" /><Property Name=""Subject"" Type=""Edm.String"" /><Property Name=""From"" Type=""Edm.String"" /><Property Name=""To"" Type=""Edm.String"" /><Property Name=""CC"" Type=""Edm.String"" /><Property Name=""BCC"" Type=""Edm.String"" /><Property Name=""Date"" Type=""Edm.DateTimeOffset"" Nullable=""false"" /><Property Name=""FolderType"" Type=""Default.EmailFolderType"" Nullable=""false"" /><Property Name=""WordsCount"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Categories"" Type=""Edm.String"" /><Property Name=""Importance"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""HasAttachments"" Type=""Edm.Boolean"" Nullable=""false"" /><Property Name=""ImagesCount"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Jpgs"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Pngs"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Gifs"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Tiffs"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""DocumentsCount"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Docs"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Ppts"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Xlss"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Pdfs"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Txts"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""OtherAttachmentsCount"" Type=""Edm.Int32"" Nullable=""false"" /><NavigationProperty Name=""User"" Type=""BelleNix.Entities.Customers.User""><ReferentialConstraint Property=""UserId"" ReferencedProperty=""Id"" /></NavigationProperty></EntityType><EntityType Name=""User""><Key><PropertyRef Name=""Id"" /></Key><Property Name=""Id"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""RoleId"" Type=""Edm.Int32"" /><Property Name=""LastSyncReceived"" Type=""Edm.DateTimeOffset"" /><Property Name=""LastSyncSent"" Type=""Edm.DateTimeOffset"" /><Property Name=""FirstName"" Type=""Edm.String"" /><Property Name=""LastName"" Type=""Edm.String"" /><Property Name=""Email"" Type=""Edm.String"" /><Property Name=""CreatedDate"" Type=""Edm.DateTimeOffset"" Nullable=""false"" /><NavigationProperty Name=""Emails"" Type=""Collection(BelleNix.Entities.Customers.EmailMetadata)"" /><NavigationProperty Name=""Role"" Type=""BelleNix.Entities.Customers.Role""><ReferentialConstraint Property=""RoleId"" ReferencedProperty=""Id"" /></NavigationProperty></EntityType><EntityType Name=""UserTeam""><Key><PropertyRef Name=""Id"" /></Key><Property Name=""Id"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""UserId"" Type=""Edm.Int32"" /><Property Name=""TeamId"" Type=""Edm.Int32"" /><Property Name=""Status"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Email"" Type=""Edm.String"" /><NavigationProperty Name=""Team"" Type=""BelleNix.Entities.Customers.Team""><ReferentialConstraint Property=""TeamId"" ReferencedProperty=""Id"" /></NavigationProperty><NavigationProperty Name=""User"" Type=""BelleNix.Entities.Customers.User""><ReferentialConstraint Property=""UserId"" ReferencedProperty=""Id"" /></NavigationProperty></EntityType><EntityType Name=""Role""><Key><PropertyRef Name=""Id"" /></Key><Property Name=""Id"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Name"" Type=""Edm.String"" /></EntityType><EntityType Name=""Team""><Key><PropertyRef Name=""Id"" /></Key><Property Name=""Id"" Type=""Edm.Int32"" Nullable=""false"" /><Property Name=""Name"" Type=""Edm.String"" /></EntityType></Schema><Schema xmlns=""http://docs.oasis-open.org/odata/ns/edm"" Namespace=""BelleNix.Entities.Customers.Non_Mapped""><EntityType Name=""UserTeamExtended"" BaseType=""BelleNix.Entities.Customers.UserTeam""><Property Name=""FirstName"" Type=""Edm.String"" /><Property Name=""LastName"" Type=""Edm.String"" /></EntityType></Schema><Schema xmlns=""http://docs.oasis-open.org/odata/ns/edm"" Namespace=""Default""><EnumType Name=""EmailFolderType""><Member Name=""Inbox"" Value=""0"" /><Member Name=""Sent"" Value=""1"" /></EnumType><EntityContainer Name=""Container""><EntitySet Name=""Emails"" EntityType=""BelleNix.Entities.Customers.EmailMetadata""><NavigationPropertyBinding Path=""User"" Target=""Users"" /></EntitySet><EntitySet Name=""Users"" EntityType=""BelleNix.Entities.Customers.User""><NavigationPropertyBinding Path=""Emails"" Target=""Emails"" /></EntitySet><EntitySet Name=""UserTeams"" EntityType=""BelleNix.Entities.Customers.UserTeam""><NavigationPropertyBinding Path=""User"" Target=""Users"" /></EntitySet><EntitySet Name=""UserTeamsExtended"" EntityType=""BelleNix.Entities.Customers.Non_Mapped.UserTeamExtended""><NavigationPropertyBinding Path=""User"" Target=""Users"" /></EntitySet></EntityContainer></Schema></edmx:DataServices></edmx:Edmx>";
            
            public static Microsoft.OData.Edm.IEdmModel GetInstance()
            {
                // Returns whatever ParsedModel holds at call time: the embedded model unless
                // GetServiceModelAsync has run.
                return ParsedModel;
            }
        
            /// <summary>
            /// Read serialized model and return EdmModel
            /// </summary>
            private static Microsoft.OData.Edm.IEdmModel LoadModelFromString()
            {
                using (System.Xml.XmlReader reader = CreateXmlReader(Edmx))
                {
                    System.Collections.Generic.IEnumerable<Microsoft.OData.Edm.Validation.EdmError> errors;
                    Microsoft.OData.Edm.IEdmModel edmModel;
                    // On failure TryParse reports the problems through errors instead of throwing;
                    // they are gathered into one exception so that an unreadable model is never
                    // handed to the context.
                    if (!Microsoft.OData.Edm.Csdl.CsdlReader.TryParse(reader, false, out edmModel, out errors))
                    {
                        System.Text.StringBuilder errorMessages = new System.Text.StringBuilder();
                        foreach (Microsoft.OData.Edm.Validation.EdmError error in errors)
                        {
                            errorMessages.Append(error.ErrorMessage);
                            // Every message is followed by "; ", the last one included, so two
                            // errors "A" and "B" give the message "A; B; ".
                            errorMessages.Append("; ");
                        }
                        throw new System.InvalidOperationException(errorMessages.ToString());
                    }
                    return edmModel;
                }
            }
            
            private static System.Xml.XmlReader CreateXmlReader(string edmxToParse)
            {
                return System.Xml.XmlReader.Create(new System.IO.StringReader(edmxToParse));
            }
        }
    }
}
