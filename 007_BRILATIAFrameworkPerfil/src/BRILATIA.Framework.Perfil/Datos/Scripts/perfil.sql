-- Esquema [perfil] de BRILATIA.Framework.Perfil: tablas y procedimientos que llaman
-- PropiedadRepository y PropiedadValorRepository (Datos/Repositorios).

CREATE SCHEMA [perfil];
GO

CREATE TABLE [perfil].[UsuarioPropiedad]
(
    [PropiedadId] INT IDENTITY(1, 1) NOT NULL CONSTRAINT [PK_UsuarioPropiedad] PRIMARY KEY,
    [Nombre] NVARCHAR(256) NOT NULL CONSTRAINT [UQ_UsuarioPropiedad_Nombre] UNIQUE
);
GO

CREATE TABLE [perfil].[UsuarioPropiedadValor]
(
    [PropiedadValorId] INT IDENTITY(1, 1) NOT NULL CONSTRAINT [PK_UsuarioPropiedadValor] PRIMARY KEY,
    [PropiedadId] INT NOT NULL CONSTRAINT [FK_UsuarioPropiedadValor_UsuarioPropiedad]
        REFERENCES [perfil].[UsuarioPropiedad] ([PropiedadId]),
    [UsuarioId] INT NOT NULL,
    [Valor] NVARCHAR(MAX) NULL,
    CONSTRAINT [UQ_UsuarioPropiedadValor] UNIQUE ([PropiedadId], [UsuarioId])
);
GO

-- Crea la propiedad si no existe. Devuelve su Id.
CREATE PROCEDURE [perfil].[UsuarioPropiedad_Guardar]
    @Nombre NVARCHAR(256)
AS
BEGIN
    SET NOCOUNT ON;

    DECLARE @PropiedadId INT = (SELECT [PropiedadId] FROM [perfil].[UsuarioPropiedad] WHERE [Nombre] = @Nombre);

    IF @PropiedadId IS NULL
    BEGIN
        INSERT INTO [perfil].[UsuarioPropiedad] ([Nombre]) VALUES (@Nombre);
        SET @PropiedadId = SCOPE_IDENTITY();
    END

    SELECT CAST(@PropiedadId AS BIGINT) AS [Id], CAST(1 AS BIT) AS [Exito], CAST(NULL AS NVARCHAR(4000)) AS [Mensaje];
END
GO

CREATE PROCEDURE [perfil].[UsuarioPropiedad_Obtener]
    @Nombre NVARCHAR(256)
AS
BEGIN
    SET NOCOUNT ON;

    SELECT [PropiedadId], [Nombre]
    FROM [perfil].[UsuarioPropiedad]
    WHERE [Nombre] = @Nombre;
END
GO

-- Crea o actualiza el valor de la propiedad (creando la propiedad si no existe) para el usuario.
-- Devuelve en Id el PropiedadId, con el que el repositorio vuelve a leer el valor.
CREATE PROCEDURE [perfil].[UsuarioPropiedadValor_Guardar]
    @PropiedadNombre NVARCHAR(256),
    @UsuarioId INT,
    @Valor NVARCHAR(MAX)
AS
BEGIN
    SET NOCOUNT ON;

    DECLARE @PropiedadId INT = (SELECT [PropiedadId] FROM [perfil].[UsuarioPropiedad] WHERE [Nombre] = @PropiedadNombre);

    IF @PropiedadId IS NULL
    BEGIN
        INSERT INTO [perfil].[UsuarioPropiedad] ([Nombre]) VALUES (@PropiedadNombre);
        SET @PropiedadId = SCOPE_IDENTITY();
    END

    IF EXISTS (SELECT 1 FROM [perfil].[UsuarioPropiedadValor] WHERE [PropiedadId] = @PropiedadId AND [UsuarioId] = @UsuarioId)
        UPDATE [perfil].[UsuarioPropiedadValor]
        SET [Valor] = @Valor
        WHERE [PropiedadId] = @PropiedadId AND [UsuarioId] = @UsuarioId;
    ELSE
        INSERT INTO [perfil].[UsuarioPropiedadValor] ([PropiedadId], [UsuarioId], [Valor])
        VALUES (@PropiedadId, @UsuarioId, @Valor);

    SELECT CAST(@PropiedadId AS BIGINT) AS [Id], CAST(1 AS BIT) AS [Exito], CAST(NULL AS NVARCHAR(4000)) AS [Mensaje];
END
GO

-- Lee el valor de una propiedad del usuario, por Id de la propiedad o, si no viene, por su nombre.
CREATE PROCEDURE [perfil].[UsuarioPropiedadValor_Obtener]
    @PropiedadNombre NVARCHAR(256) = NULL,
    @PropiedadId INT = NULL,
    @UsuarioId INT
AS
BEGIN
    SET NOCOUNT ON;

    SELECT v.[PropiedadValorId], v.[PropiedadId], v.[UsuarioId], v.[Valor]
    FROM [perfil].[UsuarioPropiedadValor] v
    INNER JOIN [perfil].[UsuarioPropiedad] p ON p.[PropiedadId] = v.[PropiedadId]
    WHERE v.[UsuarioId] = @UsuarioId
      AND ((@PropiedadId IS NOT NULL AND p.[PropiedadId] = @PropiedadId)
        OR (@PropiedadId IS NULL AND p.[Nombre] = @PropiedadNombre));
END
GO
