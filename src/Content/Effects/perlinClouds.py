#!/usr/bin/env python3
"""Writes perlinClouds.xnb from perlinClouds.vert and perlinClouds.frag beside it.

MonoGame's effect compiler needs Wine on Linux, so the effect is written here in the form
MonoGame 3.8.3 DesktopGL loads: an XNB for EffectReader holding an MGFX version 10 blob,
profile 0 (OpenGL), whose shaders are GLSL source. Layout: MonoGame v3.8.3 Effect.ReadEffect,
Shader(GraphicsDevice, BinaryReader) and EffectReader. Run: python3 perlinClouds.py
"""
import os
import struct
import zlib

here = os.path.dirname(os.path.abspath(__file__))


def varint(n):  # .NET 7-bit encoded int
    out = b''
    while n >= 0x80:
        out += bytes([n & 0x7F | 0x80])
        n >>= 7
    return out + bytes([n])


def string(text):  # .NET BinaryWriter string
    data = text.encode()
    return varint(len(data)) + data


def i32(n): return struct.pack('<i', n)
def u8(n): return struct.pack('<B', n)


# EffectParameterClass / EffectParameterType / VertexElementUsage values.
SCALAR, VECTOR, MATRIX, OBJECT = 0, 1, 2, 3
SINGLE, TEXTURE2D = 3, 7
POSITION, TEXTURECOORDINATE = 0, 2

# (class, type, name, rows, columns), in index order.
PARAMETERS = [
    (OBJECT, TEXTURE2D, 'perlinMap', 0, 0),
    (VECTOR, SINGLE, 'texturePosition', 1, 2),
    (VECTOR, SINGLE, 'cover', 1, 4),
    (SCALAR, SINGLE, 'brightness', 1, 1),
    (SCALAR, SINGLE, 'contrast', 1, 1),
    (SCALAR, SINGLE, 'billow', 1, 1),
    (MATRIX, SINGLE, 'WorldViewProjection', 4, 4),
]

# (GLSL uniform array name, size in bytes, [(parameter index, byte offset)]): one vec4 each.
CONSTANT_BUFFERS = [
    ('vs_uniforms_vec4', 64, [(6, 0)]),
    ('ps_uniforms_vec4', 80, [(1, 0), (2, 16), (3, 32), (4, 48), (5, 64)]),
]


def shader(is_vertex, source, samplers, cbuffers, attributes):
    code = open(os.path.join(here, source), 'rb').read()
    out = u8(is_vertex) + i32(len(code)) + code + u8(len(samplers))
    for name, parameter in samplers:
        # Sampler2D in texture and sampler slot 0, with its own state: wrap on U, V and W,
        # border 0, linear filter, max anisotropy 4, max mip level 0, mip bias 0.
        out += u8(0) + u8(0) + u8(0) + u8(1) + bytes(3) + bytes(4) + u8(0)
        out += i32(4) + i32(0) + struct.pack('<f', 0) + string(name) + u8(parameter)
    out += u8(len(cbuffers)) + bytes(cbuffers) + u8(len(attributes))
    for name, usage, index in attributes:
        out += string(name) + u8(usage) + u8(index) + struct.pack('<h', 0)
    return out


def effect():
    body = i32(len(CONSTANT_BUFFERS))
    for name, size, entries in CONSTANT_BUFFERS:
        body += string(name) + struct.pack('<H', size) + i32(len(entries))
        for index, offset in entries:
            body += i32(index) + struct.pack('<H', offset)
    body += i32(2)
    body += shader(True, 'perlinClouds.vert', [], [0], [('vs_v0', POSITION, 0), ('vs_v1', TEXTURECOORDINATE, 0)])
    body += shader(False, 'perlinClouds.frag', [('ps_s0', 0)], [1], [])
    body += i32(len(PARAMETERS))
    for class_, type_, name, rows, columns in PARAMETERS:
        # No semantic, annotations, elements or struct members; Single values start at 0.
        body += u8(class_) + u8(type_) + string(name) + string('') + i32(0)
        body += u8(rows) + u8(columns) + i32(0) + i32(0)
        if type_ == SINGLE:
            body += bytes(4 * rows * columns)
    # One technique with one pass: vertex shader 0, pixel shader 1, no state objects.
    body += i32(1) + string('Clouds') + i32(0) + i32(1)
    body += string('P0') + i32(0) + i32(0) + i32(1) + u8(0) + u8(0) + u8(0)
    key = struct.unpack('<i', struct.pack('<I', zlib.crc32(body)))[0]
    return b'MGFX' + u8(10) + u8(0) + i32(key) + body + b'MGFX'


def xnb(reader, payload):
    content = varint(1) + string(reader) + i32(0) + varint(0) + varint(1) + payload
    return b'XNBd' + u8(5) + u8(0) + struct.pack('<I', 10 + len(content)) + content


mgfx = effect()
with open(os.path.join(here, 'perlinClouds.xnb'), 'wb') as f:
    f.write(xnb('Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework', i32(len(mgfx)) + mgfx))
